using CyneRa.AwnCollection;
using CyneRa.PelleRio;
namespace AwnCollection.Tests {
public class Dbg {
  [Fact] public void D() {
    AwnSend s = new AwnSend { Header = new AwnHeader { DId = "AWNTPTI000", Time = new AwnDateTime(new DateTime(2024,5,6,9,1,0)) } };
    s.Reference.Id = AwnReferenceId.LicensePlate; s.Reference.Order = "A100"; s.Reference.LicensePlate="KA"; s.Pos = 1; s.Operation = AwnOperation.Insert; s.Data = new AwnOrder { OrderText = "x" };
    var ms = new MemoryStream(); s.SaveToStream(ms, true); ms.Position = 0;
    var t = (AwnSend)AwnFactory.CreateAwnSend(null); bool ok = t.LoadFromStream(ms, true);
    throw new Exception($"ok={ok} pos={t.Pos} order={t.Reference.Order} id={t.Reference.Id} plate={t.Reference.LicensePlate} data={t.Data?.GetType()} len={ms.Length} at={ms.Position}");
  }
}}
