/*
 * Holds one AWN reference as six fixed byte buffers that are its only state. The string properties
 * convert to and from those buffers through FieldCodec and raise PropertyChanged after each write.
 * Id picks which buffer supplies Reference, and Reference together with Id drives equality,
 * hashing, ordering and ToString. SaveToStream and LoadFromStream move the raw buffers in one
 * shared field order, so a saved record reloads into the same bytes.
 */
namespace CyneRa.PelleRio {
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;

    using CyneRa.PelleRio.Exceptions;
    using CyneRa.PelleRio.Interfaces;
    
    public sealed partial class AwnReference : IComparable, ICloneable, IAwnReference, INotifyPropertyChanged {
        /// <summary>
        /// Each buffer is readonly, so its length never changes after construction; the setters
        /// write into the existing array, and those lengths fix the record size on a stream.
        /// </summary>
        private readonly byte[] customerNumber;
        private readonly byte[] id;
        private readonly byte[] kbaNumber;
        private readonly byte[] licensePlate;
        private readonly byte[] order;
        private readonly byte[] vehicleIdentificationNumber;

        public string CustomerNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return FieldCodec.GetString(customerNumber); } [MethodImpl(MethodImplOptions.NoInlining)] set { FieldCodec.SetString(value, customerNumber); OnPropertyChanged("CustomerNumber"); } }
        /// <summary>
        /// The getter casts whatever char sits in the id buffer, so after LoadFromStream it can
        /// return a value outside the twelve accepted below.
        /// </summary>
        public AwnReferenceId Id { [MethodImpl(MethodImplOptions.NoInlining)] get { return (AwnReferenceId)FieldCodec.GetChar(id); } [MethodImpl(MethodImplOptions.NoInlining)] set {
                switch (value) {
                    case AwnReferenceId.VehicleType:
                    case AwnReferenceId.LicensePlate:
                    case AwnReferenceId.VehicleIdentificationNumber:
                    case AwnReferenceId.Order:
                    case AwnReferenceId.Customer:
                    case AwnReferenceId.TimeSync:
                    case AwnReferenceId.Remote:
                    case AwnReferenceId.Echo:
                    case AwnReferenceId.Config:
                    case AwnReferenceId.Install:
                    case AwnReferenceId.Config2:
                    case AwnReferenceId.LiveStream:
                        FieldCodec.SetChar((Char)value, id);
                        break;
                    // An unlisted id throws before anything is stored, so the old id stays and no
                    // PropertyChanged fires.
                    default:
                        throw new AwnIllegalRefException((Char)value);
                }

                OnPropertyChanged("Id");
            }
        }

        public string KbaNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return FieldCodec.GetString(kbaNumber); } [MethodImpl(MethodImplOptions.NoInlining)] set { FieldCodec.SetString(value, kbaNumber); OnPropertyChanged("KbaNumber"); } }
        public string LicensePlate { [MethodImpl(MethodImplOptions.NoInlining)] get { return FieldCodec.GetString(licensePlate); } [MethodImpl(MethodImplOptions.NoInlining)] set { FieldCodec.SetString(value, licensePlate); OnPropertyChanged("LicensePlate"); } }
        public string Order { [MethodImpl(MethodImplOptions.NoInlining)] get { return FieldCodec.GetString(order); } [MethodImpl(MethodImplOptions.NoInlining)] set { FieldCodec.SetString(value, order); OnPropertyChanged("Order"); } }
        /// <summary>
        /// Read-only and derived on each call from the current Id; only five ids map to a field,
        /// and every other id yields an empty string.
        /// </summary>
        public string Reference { [MethodImpl(MethodImplOptions.NoInlining)] get { return GetReference(Id); } }
        public string VehicleIdentificationNumber { [MethodImpl(MethodImplOptions.NoInlining)] get { return FieldCodec.GetString(vehicleIdentificationNumber); } [MethodImpl(MethodImplOptions.NoInlining)] set { FieldCodec.SetString(value, vehicleIdentificationNumber); OnPropertyChanged("VehicleIdentificationNumber"); } }
        #region --- Interface Overrides ---

        [MethodImpl(MethodImplOptions.NoInlining)] public override bool Equals(Object e) {
            // Equal means the same Id and an ordinal-equal Reference. Ids without a field always
            // have an empty Reference, so two TimeSync references are equal even if their other
            // buffers differ.
            return e is AwnReference && CompareTo(e) == 0x00;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public override Int32 GetHashCode() {
            // Hashes only Reference, which fits Equals: equal objects share Id and Reference.
            // Different ids with the same text simply share a hash.
            return Reference.GetHashCode();
        }

        /// <summary>
        /// Fields are read in a fixed order (id, KBA, customer, plate, VIN, order) that must match
        /// SaveToStream byte for byte. Each field is read until it is full; a stream that ends before
        /// makes this return false. Fields read before the failure keep their new bytes, and no
        /// PropertyChanged is raised for them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public Boolean LoadFromStream(Stream e) {
            // These raw reads bypass the property setters, so the id is not checked against the
            // accepted list here.
            if (!AwnHeader.ReadFully(e, id))
                return false;

            if (!AwnHeader.ReadFully(e, kbaNumber))
                return false;

            if (!AwnHeader.ReadFully(e, customerNumber))
                return false;

            if (!AwnHeader.ReadFully(e, licensePlate))
                return false;

            if (!AwnHeader.ReadFully(e, vehicleIdentificationNumber))
                return false;

            if (!AwnHeader.ReadFully(e, order))
                return false;

            return true;
        }

        /// <summary>
        /// Each buffer is written whole, whatever string it holds, so every record has the same
        /// length: the sum of the six buffer lengths.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] public void SaveToStream(Stream e) {
            e.Write(id, 0x00, id.Length);
            e.Write(kbaNumber, 0x00, kbaNumber.Length);
            e.Write(customerNumber, 0x00, customerNumber.Length);
            e.Write(licensePlate, 0x00, licensePlate.Length);
            e.Write(vehicleIdentificationNumber, 0x00, vehicleIdentificationNumber.Length);
            e.Write(order, 0x00, order.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public void SetIdAndReference(AwnReferenceId e, String r) {
            // The id is set first; if the setter throws, r is never stored.
            Id = e;

            AwnReferenceId current = Id;

            // Ids with no matching field, such as Echo or Config, return without storing r.
            switch (current) {
                case AwnReferenceId.VehicleIdentificationNumber: VehicleIdentificationNumber = r; return;
                case AwnReferenceId.LicensePlate: LicensePlate = r; return;
                case AwnReferenceId.VehicleType: KbaNumber = r; return;
                case AwnReferenceId.Order: Order = r; return;
                case AwnReferenceId.Customer: CustomerNumber = r; return;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public override String ToString() {
            String label;

            switch (Id) {
                case AwnReferenceId.VehicleType:
                    label = "VehicleType";
                    break;
                case AwnReferenceId.Customer:
                    label = "Customer";
                    break;
                case AwnReferenceId.LicensePlate:
                    label = "LicensePlate";
                    break;
                case AwnReferenceId.VehicleIdentificationNumber:
                    label = "VehicleIdentificationNumber";
                    break;
                case AwnReferenceId.Order:
                    label = "Order";
                    break;
                case AwnReferenceId.TimeSync:
                    label = "TimeSync";
                    break;
                case AwnReferenceId.Remote:
                    label = "Remote";
                    break;
                case AwnReferenceId.LiveStream:
                    label = "Stream";
                    break;
                case AwnReferenceId.Echo:
                    label = "Echo";
                    break;
                case AwnReferenceId.Config:
                    label = "Config";
                    break;
                case AwnReferenceId.Install:
                    label = "Install";
                    break;
                case AwnReferenceId.Config2:
                    label = "Config2";
                    break;
                default:
                    // Reached only for a char not in the accepted list, which can arrive through
                    // LoadFromStream; the raw char is appended to the label.
                    label = "[Unknown reference type]" + (Char)Id;
                    break;
            }

            // For example, a VehicleType reference gives "AwnReference {VehicleType} " followed by
            // the KBA string, and Echo gives the label followed by nothing.
            return "AwnReference {" + label + "} " + Reference;
        }
        #endregion

        /// <summary>
        /// Maps each id to the one field that carries its text. This mapping must stay in step with
        /// SetIdAndReference, or a stored value would not come back as Reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] private String GetReference(AwnReferenceId e) {
            String r;

            switch (e) {
                case AwnReferenceId.VehicleType: r = KbaNumber; break;
                case AwnReferenceId.Customer: r = CustomerNumber; break;
                case AwnReferenceId.LicensePlate: r = LicensePlate; break;
                case AwnReferenceId.VehicleIdentificationNumber: r = VehicleIdentificationNumber; break;
                case AwnReferenceId.Order: r = Order; break;
                default: r = String.Empty; break;
            }

            return r;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] private void OnPropertyChanged(String e) {
            // With no subscribers the event is null, and the null-conditional call skips it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(e));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)] public Object Clone() {
            // Delegates copying entirely to the constructor that takes an AwnReference.
            return new AwnReference(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public Int32 CompareTo(Object e) {
            AwnReference r;
            
            // A null argument or any other type throws ArgumentException. For null, the message
            // begins directly with " is not a valid AWN reference".
            if ((r = e as AwnReference) == null)
                throw new ArgumentException((e == null ? null : e.ToString()) + " is not a valid AWN reference");

            // Orders first by the numeric id value, so every reference of a lower id sorts before
            // any reference of a higher id, whatever its text.
            if (Id != r.Id)
                return (Int32)Id - (Int32)r.Id;

            // Ordinal comparison is case-sensitive and culture-independent: "abc" sorts after
            // "ABC".
            return String.Compare(Reference, r.Reference, StringComparison.Ordinal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public static Boolean operator ==(AwnReference e, AwnReference r) {
            // Both null gives true and exactly one null gives false; only when both are non-null
            // does it defer to Equals.
            return (Object)e != null && (Object)r != null ? e.Equals(r) : (Object)e == (Object)r;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public static Boolean operator >(AwnReference e, AwnReference r) {
            // Calls CompareTo on the left operand, so a null left side throws
            // NullReferenceException and a null right side throws ArgumentException.
            return e.CompareTo(r) > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public static Boolean operator !=(AwnReference e, AwnReference r) {
            // The exact negation of ==, with the same null handling.
            return (Object)e != null && (Object)r != null ? !e.Equals(r) : !((Object)e == (Object)r);
        }

        [MethodImpl(MethodImplOptions.NoInlining)] public static Boolean operator <(AwnReference e, AwnReference r) {
            // Has the same null behaviour as >, because it also goes through CompareTo on the left
            // operand.
            return e.CompareTo(r) < 0;
        }
    }
}
