/*
 * A partial tire map that belongs to a parent TireMap and takes its project and location from that
 * parent; while unattached it reports a null project and an empty position.
 */
using LANNELIO;

namespace Tirescan.Data
{
    public class TireMapSegment : BaseTireMap
    {
        public TireMap ParentTire { get; set; }

        public override IMapProject Project
        {
            get
            {
                if (ParentTire == null)
                    return null;
                
                return ParentTire.Project;
            }
        }

        #region Constructors

        public TireMapSegment()
        {

        }

        public TireMapSegment(TireMap parentTire) : this()
        {
            if (parentTire != null)
            {
                ParentTire = parentTire;
                // AddTireSegment sets ParentTire again, appends this segment and raises the
                // parent's add and changed events.
                parentTire.AddTireSegment(this);
            }
        }

        #endregion Constructors


        #region Methods

        public override TirePosition GetLocation()
        {
            return ParentTire?.GetLocation() ?? TirePosition.Empty;
        }

        #endregion Methods
    }
}
