/*
 * Extends a list of TireArticle with one flag per optional article attribute, so consumers learn
 * which attributes the data carries along with the articles themselves. The constructors mirror
 * those of List. CopyColumnInfoFrom transfers the flags when a new collection is built from the
 * articles of another, because the list constructors copy only the articles.
 */
using LANNELIO.Database;
using System.Collections.Generic;
using System.Data.Common;
using Tirescan.Core;

namespace Tirescan.Gui
{
    public class TireArticleCollection : List<TireArticle>
    {
        //Meta data supplied if additional columns are not null
        public bool ContainsManufacturer { get; set; }
        public bool ContainsModel { get; set; }
        public bool ContainsSeason { get; set; }
        public bool ContainsTireSize { get; set; }
        public bool ContainsLoadIndex { get; set; }
        public bool ContainsSpeedIndex { get; set; }
        public bool ContainsSearchPatterns { get; set; }
        public bool ContainsOeLabels { get; set; }
        public bool ContainsRunFlat { get; set; }
        public bool ContainsSealInside { get; set; }
        public bool ContainsNoiseCancelling { get; set; }
        public bool ContainsStuds { get; set; }
        public bool ContainsAdditionalLabels {  get; set; }

        public TireArticleCollection() 
        {
        }

        /// <summary>
        /// Capacity only reserves room. Count stays zero and every flag starts false.
        /// </summary>
        public TireArticleCollection(int capacity) : base(capacity) 
        {
        }

        /// <summary>
        /// Copies the articles but not the flags, which all start false until CopyColumnInfoFrom is
        /// called.
        /// </summary>
        public TireArticleCollection(IEnumerable<TireArticle> articles) : base(articles) 
        {
        }

        /// <summary>
        /// A null source leaves the flags unchanged. Otherwise every flag is overwritten, including
        /// turning a true flag here into false when the source has it false.
        /// </summary>
        public void CopyColumnInfoFrom(TireArticleCollection other)
        {
            if (other == null)
                return;

            this.ContainsManufacturer = other.ContainsManufacturer;
            this.ContainsModel = other.ContainsModel;
            this.ContainsSeason = other.ContainsSeason;
            this.ContainsTireSize = other.ContainsTireSize;
            this.ContainsLoadIndex = other.ContainsLoadIndex;
            this.ContainsSpeedIndex = other.ContainsSpeedIndex;
            this.ContainsSearchPatterns = other.ContainsSearchPatterns;
            this.ContainsOeLabels = other.ContainsOeLabels;
            this.ContainsRunFlat = other.ContainsRunFlat;
            this.ContainsSealInside = other.ContainsSealInside;
            this.ContainsNoiseCancelling = other.ContainsNoiseCancelling;
            this.ContainsStuds = other.ContainsStuds;
            this.ContainsAdditionalLabels = other.ContainsAdditionalLabels;
        }
    }



}
