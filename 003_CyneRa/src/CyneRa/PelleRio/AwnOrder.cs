using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using CyneRa.PelleRio.Exceptions;

namespace CyneRa.PelleRio
{
  public sealed partial class AwnOrder : AwnData, Interfaces.IAwnOrder
  {
    /// <summary>
    /// Reads one record in one of two layouts, chosen by dataSize. Any other size at or above
    /// MaxDataSize1 reads the base fields only and leaves the extended fields and the reserved
    /// block as they were.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void LoadFromStream(Stream stream, int dataSize)
    {
      // A size below the smaller layout returns at once, and nothing is read. The object keeps its
      // current values.
      if (dataSize < MaxDataSize1)
        return;

      // Fields are filled in the exact order of BaseFields, and each read asks for the full field
      // length and is read until the field is full; a stream that ends early leaves the tail of a
      // field holding earlier bytes.
      foreach (Byte[] field in BaseFields())
        AwnHeader.ReadFully(stream, field);

      if (dataSize == MaxDataSize1)
      {
        // The smaller layout ends with 28 bytes that are consumed into reserved only to move past
        // them. The reserved block is then cleared, so those bytes are not kept.
        AwnHeader.ReadFully(stream, reserved, 28);
        // The smaller layout has no extended fields, so they are cleared. Values from an earlier
        // load cannot then leak into this record.
        foreach (Byte[] field in ExtendedFields())
          AwnBuffer.Clear(field);
        AwnBuffer.Clear(reserved);
      }
      else if (dataSize == MaxDataSize2)
      {
        // The larger layout carries the extended fields right after the base fields, then the full
        // reserved block.
        foreach (Byte[] field in ExtendedFields())
          AwnHeader.ReadFully(stream, field);
        AwnHeader.ReadFully(stream, reserved);
      }
    }

    /// <summary>
    /// Always writes the larger layout: base fields, extended fields, then reserved. This matches
    /// DataLength returning MaxDataSize2, and a record loaded in the smaller layout is saved in the
    /// larger one.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void SaveToStream(Stream stream)
    {
      foreach (Byte[] field in BaseFields())
        stream.Write(field, 0, field.Length);
      foreach (Byte[] field in ExtendedFields())
        stream.Write(field, 0, field.Length);
      stream.Write(reserved, 0, reserved.Length);
    }

    /// <summary>
    /// Fields present in every record layout, in stream order.
    /// </summary>
    private Byte[][] BaseFields()
    {
      // The array order is the on-stream layout, shared by load and save. Reordering, inserting or
      // removing an entry changes the binary format and shifts every field after it.
      return new[]
      {
        customerNumber, customerLastName, customerFirstName, customerAddress, customerZip, customerCity,
        customerTel, customerFax, customerComment, orderDId, orderPlannedDLoc, orderRealDLoc,
        orderPlannedStart, orderRealStart, orderPlannedEnd, orderRealEnd, orderPlannedWorker, orderRealWorker,
        orderText, orderState, vehicleCustomerNumber, vehicleDBNumber, vehicleLicensePlate,
        vehicleIdentificationNumber, vehicleKbaNumber, vehicleManufacturer, vehicleModel, vehicleMileage,
        vehicleLastVisit, resultCode, permission, nextInspection, nominalAmount, actualAmount, itemNumber,
        customerCompany, customerTitle, customerMobilePhone, customerState, vehicleCategory, vehicleKbaNumber1,
        vehicleTypeKey, vehicleTecDocKey, vehicleCountryId, amountUnit, generalUserId, expertiseNumber,
        motorVehicleExpert
      };
    }

    /// <summary>
    /// Fields present only in the larger record layout, in stream order.
    /// </summary>
    private Byte[][] ExtendedFields()
    {
      // The same ordering rule holds here. These entries follow the base fields directly in the
      // larger layout only.
      return new[]
      {
        itemNumberExtended, vehicleGovernmentId, vehicleLocation, orderPlannedWorkerCode, orderRealWorkerCode,
        orderPlannedWorkerExtended, orderRealWorkerExtended, orderPlannedGroup, orderRealGroup, orderComment,
        orderSecurityToken, customerTelOffice, customerEmail, customerSocialAccount, customerSocialProvider,
        customerVoIPAccount, customerVoIPProvider
      };
    }

    private readonly Byte[] actualAmount;
    private readonly Byte[] amountUnit;
    private readonly Byte[] customerAddress;
    private readonly Byte[] customerCity;
    private readonly Byte[] customerCompany;
    private readonly Byte[] customerFax;
    private readonly Byte[] customerFirstName;
    private readonly Byte[] customerLastName;
    private readonly Byte[] customerMobilePhone;
    private readonly Byte[] customerEmail;
    private readonly Byte[] customerNumber;
    private readonly Byte[] customerSocialAccount;
    private readonly Byte[] customerSocialProvider;
    private readonly Byte[] customerState;
    private readonly Byte[] customerTel;
    private readonly Byte[] customerTelOffice;
    private readonly Byte[] customerTitle;
    private readonly Byte[] customerComment;
    private readonly Byte[] customerVoIPAccount;
    private readonly Byte[] customerVoIPProvider;
    private readonly Byte[] customerZip;
    private readonly Byte[] motorVehicleExpert;
    private readonly Byte[] expertiseNumber;
    private readonly Byte[] itemNumber;
    private readonly Byte[] itemNumberExtended;
    private readonly Byte[] nextInspection;
    private readonly Byte[] nominalAmount;
    private readonly Byte[] orderComment;
    private readonly Byte[] orderDId;
    private readonly Byte[] orderPlannedDLoc;
    private readonly Byte[] orderPlannedEnd;
    private readonly Byte[] orderPlannedGroup;
    private readonly Byte[] orderPlannedStart;
    private readonly Byte[] orderPlannedWorker;
    private readonly Byte[] orderPlannedWorkerExtended;
    private readonly Byte[] orderPlannedWorkerCode;
    private readonly Byte[] orderRealDLoc;
    private readonly Byte[] orderRealEnd;
    private readonly Byte[] orderRealGroup;
    private readonly Byte[] orderRealStart;
    private readonly Byte[] orderRealWorker;
    private readonly Byte[] orderRealWorkerExtended;
    private readonly Byte[] orderRealWorkerCode;
    private readonly Byte[] orderSecurityToken;
    private readonly Byte[] orderState;
    private readonly Byte[] orderText;
    private readonly Byte[] permission;
    private readonly Byte[] reserved;
    private readonly Byte[] resultCode;
    private readonly Byte[] generalUserId;
    private readonly Byte[] vehicleCategory;
    private readonly Byte[] vehicleCountryId;
    private readonly Byte[] vehicleCustomerNumber;
    private readonly Byte[] vehicleDBNumber;
    private readonly Byte[] vehicleIdentificationNumber;
    private readonly Byte[] vehicleKbaNumber;
    private readonly Byte[] vehicleKbaNumber1;
    private readonly Byte[] vehicleLastVisit;
    private readonly Byte[] vehicleLicensePlate;
    private readonly Byte[] vehicleLocation;
    private readonly Byte[] vehicleManufacturer;
    private readonly Byte[] vehicleMileage;
    private readonly Byte[] vehicleModel;
    private readonly Byte[] vehicleGovernmentId;
    private readonly Byte[] vehicleTecDocKey;
    private readonly Byte[] vehicleTypeKey;

    /// <summary>
    /// Actual cost after reductions, etc.
    /// </summary>
    /// <value>The actual amount.</value>
    public Double ActualAmount
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The amount is decoded from the fixed byte field on every read, and nothing is cached.
        return AwnBuffer.ReadDouble(actualAmount);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The value is encoded into the existing field, so the record size does not change.
        AwnBuffer.WriteDouble(value, actualAmount);
        OnPropertyChanged(
          "ActualAmount");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Valuation <see cref="T:System.Char" /> of the amount given.
    /// </summary>
    /// <value>The unit of the amount.</value>
    public AwnAmountUnit AmountUnit
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The stored character is cast straight to the enum. An unexpected character gives an
        // unnamed enum value rather than an error.
        return (AwnAmountUnit)AwnBuffer.ReadChar(amountUnit);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The enum is stored as a single character through its integer value, so the enum values
        // must fit in a Char.
        AwnBuffer.WriteChar((Char)(Int32)value, amountUnit);
        OnPropertyChanged(
          "AmountUnit");
      }

      // ReSharper restore ExceptionNotDocumented
    }


    /// <summary>
    /// The address for delivery of the vehicle.
    /// </summary>
    /// <value>The customer address.</value>
    public String CustomerAddress
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerAddress);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerAddress);
        OnPropertyChanged(
          "CustomerAddress");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customers city.
    /// </summary>
    /// <value>The customer city.</value>
    public String CustomerCity
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerCity);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerCity);
        OnPropertyChanged(
          "CustomerCity");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// A comment to the customer's name.
    /// </summary>
    /// <value>The customer comment.</value>
    public String CustomerComment
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerComment);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerComment);
        OnPropertyChanged(
          "CustomerComment");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customers company.
    /// </summary>
    /// <value>The customer company.</value>
    public String CustomerCompany
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerCompany);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerCompany);
        OnPropertyChanged(
          "CustomerCompany");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customer's email.
    /// </summary>
    /// <value>The e mail.</value>
    public String CustomerEmail
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerEmail);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerEmail);
        OnPropertyChanged(
          "CustomerEmail");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customer's fax.
    /// </summary>
    /// <value>The customer fax.</value>
    public String CustomerFax
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerFax);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerFax);
        OnPropertyChanged(
          "CustomerFax");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customers first name.
    /// </summary>
    /// <value>The customer first name.</value>
    public String CustomerFirstName
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerFirstName);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerFirstName);
        OnPropertyChanged(
          "CustomerFirstName");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customers surname.
    /// </summary>
    /// <value>The customer last name.</value>
    public String CustomerLastName
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerLastName);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerLastName);
        OnPropertyChanged(
          "CustomerLastName");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customer's mobile phone number.
    /// </summary>
    /// <value>The customer mobile phone.</value>
    public String CustomerMobilePhone
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerMobilePhone);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerMobilePhone);
        OnPropertyChanged(
          "CustomerMobilePhone");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The internal customer number.
    /// </summary>
    /// <value>The customer number.</value>
    public String CustomerNumber
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerNumber);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerNumber);
        OnPropertyChanged(
          "CustomerNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customer's account on a social portal.
    /// </summary>
    /// <value>The customer social account.</value>
    public String CustomerSocialAccount
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerSocialAccount);
      }
 
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerSocialAccount);
        OnPropertyChanged(
          "CustomerSocialAccount");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The provider of the customer's account on a social portal.
    /// </summary>
    /// <value>The customer social provider.</value>
    public String CustomerSocialProvider
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerSocialProvider);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerSocialProvider);
        OnPropertyChanged(
          "CustomerSocialProvider");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the customer state.
    /// </summary>
    /// <value>The customer state.</value>
    public String CustomerState
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerState);
      }
 
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerState);
        OnPropertyChanged(
          "CustomerState");
      }

      // ReSharper restore ExceptionNotDocumented
    }


    /// <summary>
    /// The customer's telephone number.
    /// </summary>
    /// <value>The customer tel.</value>
    public String CustomerTel
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerTel);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerTel);
        OnPropertyChanged(
          "CustomerTel");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customer's office telephone number.
    /// </summary>
    /// <value>The customer tel office.</value>
    public String CustomerTelOffice
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerTelOffice);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerTelOffice);
        OnPropertyChanged(
          "CustomerTelOffice");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The title of the customer.
    /// </summary>
    /// <value>The customer title.</value>
    public String CustomerTitle
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerTitle);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerTitle);
        OnPropertyChanged(
          "CustomerTitle");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The personal account for Voice over IP.
    /// </summary>
    /// <value>The customer Voice over IP account.</value>
    public String CustomerVoIPAccount
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerVoIPAccount);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerVoIPAccount);
        OnPropertyChanged(
          "CustomerVoIPAccount");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The name of the customer's VoIP provider.
    /// </summary>
    /// <value>The customer VoIP provider.</value>
    public String CustomerVoIPProvider
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerVoIPProvider);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerVoIPProvider);
        OnPropertyChanged(
          "CustomerVoIPProvider");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The customer's zip code.
    /// </summary>
    /// <value>The customer postal.</value>
    public String CustomerZip
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(customerZip);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, customerZip);
        OnPropertyChanged(
          "CustomerZip");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    #region Implementation of IAwnData

    /// <summary>
    /// Length of underlying data structure.
    /// </summary>
    /// <value>The length of the data.</value>
    public override Int32 DataLength
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // Always the larger layout's size, since SaveToStream always writes the extended fields
        // and the full reserved block.
        return MaxDataSize2;
      }

      // ReSharper restore ExceptionNotDocumented
    }

    #endregion

    #region IAwnOrder Members

    /// <summary>
    /// The number of the expertise depicted with the order.
    /// </summary>
    /// <value>The expertise number.</value>
    public String ExpertiseNumber
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(expertiseNumber);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, expertiseNumber);
        OnPropertyChanged(
          "ExpertiseNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the Identifier of the user assigned to the order (May be <see langword="null"/> if external users or users with no garage relation are handled).
    /// </summary>
    /// <value>The Identifier of the user assigned to the order.</value>
    public String GeneralUserId
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(generalUserId);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, generalUserId);
        OnPropertyChanged(
          "GeneralUserId");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets a value indicating whether this order is finished or not.
    /// </summary>
    /// <value><see langword="true" /> if this order is finished; otherwise, <see langword="false" />.</value>
    public Boolean IsOrderFinished
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The order counts as finished only when a real location is recorded as well. The derived
        // state alone is not enough, so an order finished from its times but with an empty
        // OrderRealDLoc reports false.
        if (OrderRealDLoc.Length > 0 && OrderState == AwnOrderState.Finished)
          return true;
        else
          return false;
      }
      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets a value indicating whether this order is started or not.
    /// </summary>
    /// <value><see langword="true" /> if this order is started; otherwise, <see langword="false" />.</value>
    public Boolean IsOrderStarted
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The same location rule applies to started orders: both an Active derived state and a
        // non-empty OrderRealDLoc are needed.
        if (OrderRealDLoc.Length > 0 && OrderState == AwnOrderState.Active)
          return true;
        else
          return false;
      }
      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the number which the workshop associates with this order.
    /// <remarks>
    /// Use this string to associate worklist items to your order. If the order is added to your worklist, AWN uses this string to refer to this order in the worklist.
    /// </remarks>
    /// </summary>
    /// <value>The order's Identifier.</value>
    public String ItemNumber
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // Item number is kept in a short field and an extended field. The longer read wins, so a
        // value cut short in the base field is still returned in full from the extended one. With
        // equal lengths the extended field is returned.
        String result1 = AwnBuffer.ReadString(itemNumberExtended);
        String result2 = AwnBuffer.ReadString(itemNumber);

        if (result1.Length < result2.Length)
          return result2;
        else
          return result1;
      }
      
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // Both copies are written so that readers of either layout see the value. Each field keeps
        // only what its own length allows.
        AwnBuffer.WriteString(value, itemNumber);
        AwnBuffer.WriteString(value, itemNumberExtended);
        OnPropertyChanged(
          "ItemNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }


    /// <summary>
    /// Gets or sets the name of the expert.
    /// </summary>
    /// <value>The expert's name.</value>
    public String MotorVehicleExpert
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(motorVehicleExpert);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, motorVehicleExpert);
        OnPropertyChanged(
          "MotorVehicleExpert");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the date of the next required inspection.
    /// </summary>
    /// <value>The date of the next expected inspection.</value>
    public AwnDateTime NextInspection
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return new AwnDateTime(nextInspection);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The date bytes are copied into the existing field array, not assigned. The field stays
        // readonly and stays part of the layout arrays, so the copy must fit within its length.
        value.GetData().CopyTo(nextInspection, 0);
        OnPropertyChanged(
          "NextInspection");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the nominal amount given.
    /// </summary>
    /// <value>The nominal amount.</value>
    public Double NominalAmount
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadDouble(nominalAmount);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteDouble(value, nominalAmount);
        OnPropertyChanged(
          "NominalAmount");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the order comment.
    /// </summary>
    /// <value>The order comment.</value>
    public String OrderComment
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderComment);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderComment);
        OnPropertyChanged(
          "OrderComment");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the unambiguous Identifier of the order in the garage management system.
    /// </summary>
    /// <value>A unique Identifier in the garage system.</value>
    public String OrderDId
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderDId);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderDId);
        OnPropertyChanged(
          "OrderDId");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the date of the planned expertise.
    /// </summary>
    /// <value>The date of the planned expertise.</value>
    public String OrderPlannedDLoc
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderPlannedDLoc);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderPlannedDLoc);
        OnPropertyChanged(
          "OrderPlannedDLoc");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the expected date for completion of the expertise.
    /// </summary>
    /// <value>The expected expertise completion date.</value>
    public AwnDateTime OrderPlannedEnd
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return new AwnDateTime(orderPlannedEnd);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The planned end is copied into the fixed field in the same way, keeping the stream
        // layout intact.
        value.GetData().CopyTo(orderPlannedEnd, 0);
        OnPropertyChanged(
          "OrderPlannedEnd");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the planned expertise group.
    /// </summary>
    /// <value>The planned expertise group.</value>
    public String OrderPlannedGroup
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderPlannedGroup);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderPlannedGroup);
        OnPropertyChanged(
          "OrderPlannedGroup");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the date expected for the beginning of the expertise.
    /// </summary>
    /// <value>The expected beginning of the expertise.</value>
    public AwnDateTime OrderPlannedStart
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return new AwnDateTime(orderPlannedStart);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The planned start is copied in place, like the other date fields.
        value.GetData().CopyTo(orderPlannedStart, 0);
        OnPropertyChanged(
          "OrderPlannedStart");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the worker that is fixed for the order.
    /// </summary>
    /// <value>The planned worker.</value>
    public String OrderPlannedWorker
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // Unlike ItemNumber, an equal length returns the extended field. The longer of the two
        // copies is returned, and with equal lengths the extended copy is preferred.
        String result1 = AwnBuffer.ReadString(orderPlannedWorker);
        String result2 = AwnBuffer.ReadString(orderPlannedWorkerExtended);
        if (result1.Length <= result2.Length)
          return result2;
        else
          return result1;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // Both the base and the extended worker fields are written, so the smaller layout still
        // carries the name, cut short if it does not fit.
        AwnBuffer.WriteString(value, orderPlannedWorker);
        AwnBuffer.WriteString(value, orderPlannedWorkerExtended);
        OnPropertyChanged(
          "OrderPlannedWorker");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the unambiguous Identifier of the worker as it is defined in user management module of the garage management system.
    /// </summary>
    /// <value>Unique Identifier of the expert as defined in the garage management system.</value>
    public String OrderPlannedWorkerCode
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderPlannedWorkerCode);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderPlannedWorkerCode);
        OnPropertyChanged(
          "OrderPlannedWorkerCode");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the actual, i.e. given inspection location.
    /// </summary>
    /// <value>The actual place of the inspection.</value>
    public String OrderRealDLoc
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderRealDLoc);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderRealDLoc);
        OnPropertyChanged(
          "OrderRealDLoc");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the actual - given - date and time of the order's end.
    /// </summary>
    /// <value>The order's actual end.</value>
    public AwnDateTime OrderRealEnd
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return new AwnDateTime(orderRealEnd);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The real end feeds the OrderState checks. Changing it can turn a stored Active or
        // Finished into a different derived state, and listeners are told only of OrderRealEnd,
        // not of OrderState.
        value.GetData().CopyTo(orderRealEnd, 0);
        OnPropertyChanged(
          "OrderRealEnd");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the real expert group.
    /// </summary>
    /// <value>The real expert group.</value>
    public String OrderRealGroup
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderRealGroup);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderRealGroup);
        OnPropertyChanged(
          "OrderRealGroup");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the date and time of the order's beginning.
    /// </summary>
    /// <value>The start of the order.</value>
    public AwnDateTime OrderRealStart
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return new AwnDateTime(orderRealStart);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The real start also drives OrderState. Clearing it makes a stored Active, Finished,
        // Interrupted or Terminated read back as Undefined.
        value.GetData().CopyTo(orderRealStart, 0);
        OnPropertyChanged(
          "OrderRealStart");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the actual, i.e. the given name of the worker.
    /// </summary>
    /// <value>Name of the actual worker.</value>
    public String OrderRealWorker
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The real worker is resolved in the same way as the planned worker: the longer copy wins,
        // and a tie goes to the extended field.
        String result1 = AwnBuffer.ReadString(orderRealWorker);
        String result2 = AwnBuffer.ReadString(orderRealWorkerExtended);
        if (result1.Length <= result2.Length)
          return result2;
        else
          return result1;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // Both copies are kept in step, as for the planned worker.
        AwnBuffer.WriteString(value, orderRealWorker);
        AwnBuffer.WriteString(value, orderRealWorkerExtended);
        OnPropertyChanged(
          "OrderRealWorker");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the real worker code.
    /// </summary>
    /// <value>The real worker code.</value>
    public String OrderRealWorkerCode
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderRealWorkerCode);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderRealWorkerCode);
        OnPropertyChanged(
          "OrderRealWorkerCode");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the security token.
    /// </summary>
    /// <value>The security token.</value>
    public String OrderSecurityToken
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderSecurityToken);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderSecurityToken);
        OnPropertyChanged(
          "OrderSecurityToken");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// State of the order task.
    /// </summary>
    /// <value>The state of the order.</value>
    public AwnOrderState OrderState
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The stored state character is only a hint: each stored state is checked against the real
        // start and end ticks, and Undefined is returned when they disagree. A stored Finished
        // with start 100 and end 0 reads back as Undefined, not Finished.
        AwnOrderState result = AwnOrderState.Undefined;
        // The ticks are read once, and every branch tests them. A tick value of zero means the
        // time is not set.
        Int64 start = OrderRealStart.Ticks;
        Int64 end = OrderRealEnd.Ticks;
        switch ((AwnOrderState)AwnBuffer.ReadChar(orderState))
        {
          // Unfinished is returned as stored, whatever the start and end times hold.
          case AwnOrderState.Unfinished:
            result = AwnOrderState.Unfinished;
            break;
          // Active needs a real start and no real end yet.
          case AwnOrderState.Active:
            if (start > 0 && end == 0)
              result = AwnOrderState.Active;
            else
              result = AwnOrderState.Undefined;
            break;
          // Finished, Interrupted and Terminated share one rule: both times must be set and the
          // end may not precede the start. An end equal to the start passes.
          case AwnOrderState.Finished:
            if (start > 0 && end > 0 && end >= start)
              result = AwnOrderState.Finished;
            else
              result = AwnOrderState.Undefined;
            break;
          case AwnOrderState.Interrupted:
            if (start > 0 && end > 0 && end >= start)
              result = AwnOrderState.Interrupted;
            else
              result = AwnOrderState.Undefined;
            break;
          case AwnOrderState.Terminated:
            if (start > 0 && end > 0 && end >= start)
              result = AwnOrderState.Terminated;
            else
              result = AwnOrderState.Undefined;
            break;
          // Any character that is not one of the five checked states falls through to here, and
          // the state is then worked out from the times alone: no start gives New, a start without
          // an end gives Active, and both give Finished. A freshly cleared record therefore reads
          // as New or as a time-derived state, never as Undefined.
          default:
            if (start > 0)
              if (end > 0)
                result = AwnOrderState.Finished;
              else
                result = AwnOrderState.Active;
            else
              result = AwnOrderState.New;
            break;
        }
        return result;
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The setter applies the same time rules as the getter, so any value it accepts reads back
        // as the same state. The real start and end must therefore be set before the state.
        // Setting Finished before OrderRealEnd throws.
        Int64 start = OrderRealStart.Ticks;
        Int64 end = OrderRealEnd.Ticks;
        switch (value)
        {
          case AwnOrderState.Active:
            if (start == 0 || end > 0)
              throw new AwnIllegalOrderStateException(AwnStrings.Get(556));
            break;
          case AwnOrderState.Finished:
            if (start == 0 || end == 0 || end < start)
              throw new AwnIllegalOrderStateException(AwnStrings.Get(560));
            break;
          case AwnOrderState.Interrupted:
            if (start == 0 || end == 0 || end < start)
              throw new AwnIllegalOrderStateException(AwnStrings.Get(560));
            break;
          // New is refused once either time is set, so an order cannot be reset to New without
          // first clearing both real times.
          case AwnOrderState.New:
            if (start > 0 || end > 0)
              throw new AwnIllegalOrderStateException(AwnStrings.Get(564));
            break;
          case AwnOrderState.Terminated:
            if (start == 0 || end == 0 || end < start)
              throw new AwnIllegalOrderStateException(AwnStrings.Get(560));
            break;
          // Unfinished is accepted without any check on the times, matching the getter, which
          // never tests them for this state.
          case AwnOrderState.Unfinished:
            break;
          // Undefined and any other value are refused here, so Undefined can only appear as a
          // getter result and is never stored by this setter.
          default:
            throw new AwnIllegalOrderStateException(AwnStrings.Get(568) + value);
        }
        // The character is written only after validation passes, so a rejected value leaves the
        // stored state and listeners untouched.
        AwnBuffer.WriteChar((Char)(Int32)value, orderState);
        OnPropertyChanged("OrderState");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The inspection order text.
    /// </summary>
    /// <value>The order text.</value>
    public String OrderText
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(orderText);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, orderText);
        OnPropertyChanged(
          "OrderText");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// A flag, that indicates whether this order is considered a service order or not. Service orders generally are free-to-use, i.e. no validation in terms of accounting concerns is done.
    /// </summary>
    /// <value>A flag.</value>
    public Boolean Permission
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The flag is decoded from its byte field on every read.
        return AwnBuffer.ReadBoolean(permission);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteBoolean(value, permission);
        OnPropertyChanged(
          "Permission");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The result code of the order.
    /// </summary>
    /// <value>The result code.</value>
    public AwnResult ResultCode
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        // The result code is read the same way, so a character that matches no member comes back
        // as a plain number.
        return (AwnResult)AwnBuffer.ReadChar(resultCode);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The result is stored as a single character in the same way as AmountUnit and OrderState.
        AwnBuffer.WriteChar((Char)(Int32)value, resultCode);
        OnPropertyChanged("ResultCode");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The vehicle's category notation in DAT's number representation.
    /// </summary>
    /// <value>The vehicle category.</value>
    public String VehicleCategory
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleCategory);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleCategory);
        OnPropertyChanged(
          "VehicleCategory");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Internal identifier of the country of registration.
    /// </summary>
    /// <value>Identifier of the country of registration.</value>
    public String VehicleCountryId
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleCountryId);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleCountryId);
        OnPropertyChanged(
          "VehicleCountryId");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the vehicle customer number.
    /// </summary>
    /// <value>The vehicle customer number.</value>
    public String VehicleCustomerNumber
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleCustomerNumber);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleCustomerNumber);
        OnPropertyChanged(
          "VehicleCustomerNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The vehicle's number as provided in the vehicle database.
    /// </summary>
    /// <value>The vehicle DB number.</value>
    public String VehicleDBNumber
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleDBNumber);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleDBNumber);
        OnPropertyChanged(
          "VehicleDBNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The `Fahrgestell-Nummer' of the vehicle to inspect.
    /// </summary>
    /// <value>The vehicle id.</value>
    public String VehicleIdentificationNumber
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleIdentificationNumber);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleIdentificationNumber);
        OnPropertyChanged(
          "VehicleIdentificationNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the vehicle's KBA number.
    /// </summary>
    /// <value>The vehicle's KBA number.</value>
    public String VehicleKbaNumber
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleKbaNumber);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleKbaNumber);
        OnPropertyChanged(
          "VehicleKbaNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }


    /// <summary>
    /// The given second KBA number of the vehicle to inspect.
    /// </summary>
    /// <value>The second KBA number.</value>
    public String VehicleKbaNumber1
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleKbaNumber1);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleKbaNumber1);
        OnPropertyChanged(
          "VehicleKbaNumber1");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets the date of the last recorded appointment at the garage.
    /// </summary>
    /// <value>The DateTime of the last visit.</value>
    public AwnDateTime VehicleLastVisit
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return new AwnDateTime(vehicleLastVisit);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        // The last visit date is copied in place like the other date fields.
        value.GetData().CopyTo(vehicleLastVisit, 0);
        OnPropertyChanged(
          "VehicleLastVisit");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The license plate of the vehicle to inspect.
    /// </summary>
    /// <value>The license plate.</value>
    public String VehicleLicensePlate
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleLicensePlate);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleLicensePlate);
        OnPropertyChanged(
          "VehicleLicensePlate");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The construction place of the vehicle a to inspect.
    /// </summary>
    /// <value>The vehicle construction place.</value>
    public String VehicleLocation
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleLocation);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleLocation);
        OnPropertyChanged(
          "VehicleLocation");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// The given manufacturer of the vehicle to inspect.
    /// </summary>
    /// <value>The vehicle manufacturer.</value>
    public String VehicleManufacturer
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleManufacturer);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleManufacturer);
        OnPropertyChanged(
          "VehicleManufacturer");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the vehicle's mileage.
    /// </summary>
    /// <value>The vehicle mileage.</value>
    public String VehicleMileage
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleMileage);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleMileage);
        OnPropertyChanged(
          "VehicleMileage");
      }

      // ReSharper restore ExceptionNotDocumented
    }
    /// <summary>
    /// The vehicle's model given in the order.
    /// </summary>
    /// <value>The vehicle model.</value>
    public String VehicleModel
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleModel);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleModel);
        OnPropertyChanged(
          "VehicleModel");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the government number of the vehicle being inspected.
    /// </summary>
    /// <value>The government number.</value>
    public String VehicleGovernmentId
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleGovernmentId);
      }
  
      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleGovernmentId);
        // The change notice uses the name VehicleGovernmentNumber, which differs from the property
        // name VehicleGovernmentId. Bindings to the property name do not see this notice.
        OnPropertyChanged(
          "VehicleGovernmentNumber");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the tecDoc number of the vehicle.
    /// </summary>
    /// <value>The tecDoc number.</value>
    public String VehicleTecDocKey
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleTecDocKey);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleTecDocKey);
        OnPropertyChanged(
          "VehicleTecDocKey");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    /// <summary>
    /// Gets or sets the key for the type of the vehicle.
    /// </summary>
    /// <value>The type key.</value>
    public String VehicleTypeKey
    {
      // ReSharper disable ExceptionNotDocumented
      [MethodImpl(MethodImplOptions.NoInlining)]get
      {
        return AwnBuffer.ReadString(vehicleTypeKey);
      }

      [MethodImpl(MethodImplOptions.NoInlining)]set
      {
        AwnBuffer.WriteString(value, vehicleTypeKey);
        OnPropertyChanged(
          "VehicleTypeKey");
      }

      // ReSharper restore ExceptionNotDocumented
    }

    #endregion

    #region Implementation of ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public override Object Clone()
    {
      // The copy is built through the interface constructor from this instance's property values,
      // not by sharing the byte arrays.
      return new AwnOrder((Interfaces.IAwnOrder)this);
    }

    #endregion
  }
}
