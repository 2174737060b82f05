/*
 * Supplies sorted, distinct value lists of tire fields (manufacturer, model, tire size, load index
 * and speed index) from one shared article collection, for autocompletion. Each full list is built
 * on its first read under its own lock and cached until Articles is set again, which clears every
 * cache. PreloadTirePropertiesAsync fills all five caches on a thread-pool thread. The filter
 * methods narrow the articles by the fields before the one they return, in the order manufacturer,
 * model, tire size, load index, and return the cached full list when no filter is given.
 * ArticleFileInfo pairs a loaded collection with its file path and modification date.
 */
using LANNELIO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tirescan.Core;

namespace Tirescan.Gui
{
    /// <summary>
    /// Holds an article collection together with the date and path it was loaded from; equality is
    /// judged by article count and modification date only.
    /// </summary>
    public class ArticleFileInfo
    {
        public TireArticleCollection TireArticleList { get; }
        /// <summary>
        /// A null collection counts as zero articles, so an instance without a list still compares
        /// by count.
        /// </summary>
        public int ArticleCount => TireArticleList?.Count ?? 0;
        public DateTime LastModifyDate { get; }
        public string FilePath { get; }

        public ArticleFileInfo(TireArticleCollection tireArticleList, DateTime lastModifyDate, string filePath)
        {
            LastModifyDate = lastModifyDate;
            TireArticleList = tireArticleList;
            FilePath = filePath;
        }

        public static bool operator ==(ArticleFileInfo obj1, ArticleFileInfo obj2)
        {
            if (ReferenceEquals(obj1, obj2))
                return true;
            if (obj1 is null || obj2 is null)
                return false;

            // The path and the articles themselves are not compared: two files with 120 articles
            // each and the same modification date are equal even if their paths differ.
            return obj1.ArticleCount == obj2.ArticleCount && obj1.LastModifyDate == obj2.LastModifyDate;
        }

        public static bool operator !=(ArticleFileInfo obj1, ArticleFileInfo obj2)
        {
            return !(obj1 == obj2);
        }

        public override bool Equals(object obj)
        {
            // The as-cast turns any non-ArticleFileInfo argument into null, which the operator
            // then reports as unequal.
            return this == obj as ArticleFileInfo;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class TireAutocompleteSource
    {
        #region Properties

        /// <summary>
        /// Each cached array below is null until it is first read, and becomes null again when
        /// Articles is reassigned.
        /// </summary>
        private TireArticleCollection _articles;
        private string[] _manufacturers;
        private string[] _models;
        private string[] _tireSizes;
        private string[] _loadIndexes;
        private string[] _speedIndexes;

        /// <summary>
        /// Separate locks let different lists be built at the same time, while two readers of the
        /// same list build it only once.
        /// </summary>
        private object manufacturersLock = new object();
        private object modelsLock = new object();
        private object tireSizesLock = new object();
        private object speedIndexLock = new object();
        private object loadIndexesLock = new object();

        public bool AnyArticleAvailable => Articles != null && Articles.Count > 0;

        public TireArticleCollection Articles
        {
            get
            {
                return _articles;
            }
            set
            {
                // Clearing the caches keeps them from describing the previous collection; they are
                // rebuilt lazily on their next read, not here.
                _articles = value;
                ClearLists();
            }
        }

        public virtual string[] Manufacturers
        {
            get
            {
                lock (manufacturersLock)
                {
                    // A null or empty collection produces an empty array, not null, so that result
                    // is cached too and the list is not rebuilt on every read.
                    if (_manufacturers == null)
                        _manufacturers = DistinctAndOrderElements(Articles?.Select(item => item.Manufacturer));
                }

                return _manufacturers;
            }
        }

        public virtual string[] Models
        {
            get
            {
                lock (modelsLock)
                {
                    if (_models == null)
                        _models = DistinctAndOrderElements(Articles?.Select(item => item.Model));
                }

                return _models;
            }
        }

        public virtual string[] TireSizes
        {
            get
            {
                lock (tireSizesLock)
                {
                    if (_tireSizes == null)
                        _tireSizes = DistinctAndOrderElements(Articles?.Select(item => item.TireSize));
                }

                return _tireSizes;
            }
        }

        public virtual string[] LoadIndexes
        {
            get
            {
                lock (loadIndexesLock)
                {
                    if (_loadIndexes == null)
                        _loadIndexes = DistinctAndOrderElements(Articles?.Select(item => item.LoadIndex));
                }

                return _loadIndexes;
            }
        }

        public virtual string[] SpeedIndexes
        {
            get
            {
                lock (speedIndexLock)
                {
                    if (_speedIndexes == null)
                        _speedIndexes = DistinctAndOrderElements(Articles?.Select(item => item.SpeedIndex));
                }

                return _speedIndexes;
            }
        }

        #endregion

        #region Constructors

        public TireAutocompleteSource()
        {

        }

        #endregion

        #region Methods

        public async Task PreloadTirePropertiesAsync()
        {
            // Reading each property forces its lazy build; the values are discarded because the
            // properties keep them in their caches.
            await Task.Run(() =>
            {
                _ = Manufacturers;
                _ = Models;
                _ = TireSizes;
                _ = LoadIndexes;
                _ = SpeedIndexes;
            });
        }

        /// <summary>
        /// Returns an empty array when the input is null; otherwise duplicates, nulls and empty
        /// strings are removed and the rest sorted with SemiNumericComparer. For example {"91", "",
        /// "91", null, "88"} keeps only "91" and "88", which are then sorted by that comparer.
        /// </summary>
        protected string[] DistinctAndOrderElements(IEnumerable<string> elements)
        {
            string[] result = elements
                ?.Distinct()
                .Where(item => !string.IsNullOrEmpty(item))
                .OrderBy(item => item, new SemiNumericComparer())
                .ToArray()
                ?? Array.Empty<string>();
            return result;
        }

        protected void ClearLists()
        {
            // Null marks each list as stale, so the next property read rebuilds it from the
            // current Articles.
            _manufacturers = null;
            _models = null;
            _tireSizes = null;
            _loadIndexes = null;
            _speedIndexes = null;
        }

        public async Task<string[]> FilterModelsAsync(string filterManufacturer = null)
        {
            // Reading Articles once into a local means a reassignment during the call cannot
            // switch collections between the emptiness check and the filtering.
            var articles = Articles;
            string[] filteredElements = null;

            if (articles != null && articles.Any())
            {
                // A blank or whitespace-only manufacturer counts as no filter, so the cached full
                // model list is returned without a new scan.
                if (string.IsNullOrWhiteSpace(filterManufacturer))
                {
                    filteredElements = Models;
                }
                else
                {
                    await Task.Run(() =>
                    {
                        IEnumerable<TireArticle> filteredArticles = articles;
                        if (!string.IsNullOrWhiteSpace(filterManufacturer))
                            filteredArticles = filteredArticles?.Where(item => item.Manufacturer?.Equals(filterManufacturer, StringComparison.CurrentCultureIgnoreCase) ?? false);

                        filteredElements = DistinctAndOrderElements(filteredArticles?.Select(item => item.Model));
                    });
                }
            }

            // When there are no articles the result is an empty array rather than null.
            return filteredElements ?? new string[0];
        }

        /// <summary>
        /// Only a call with every filter blank uses the cached TireSizes list; any non-blank filter
        /// forces a fresh scan.
        /// </summary>
        public async Task<string[]> FilterTireSizes(string filterManufacturer = null, string filterModel = null)
        {
            var articles = Articles;
            string[] filteredElements = null;

            if (articles != null && articles.Any())
            {
                if (string.IsNullOrWhiteSpace(filterManufacturer) &&
                    string.IsNullOrWhiteSpace(filterModel))
                {
                    filteredElements = TireSizes;
                }
                else
                {
                    await Task.Run(() =>
                    {
                        IEnumerable<TireArticle> filteredArticles = articles;
                        // Each non-blank filter adds its own Where, so the filters combine as AND:
                        // manufacturer "A" with model "X" keeps only articles matching both.
                        if (!string.IsNullOrWhiteSpace(filterManufacturer))
                            filteredArticles = filteredArticles?.Where(item => item.Manufacturer?.Equals(filterManufacturer, StringComparison.CurrentCultureIgnoreCase) ?? false);
                        if (!string.IsNullOrWhiteSpace(filterModel))
                            filteredArticles = filteredArticles?.Where(item => item.Model?.Equals(filterModel, StringComparison.CurrentCultureIgnoreCase) ?? false);

                        filteredElements = DistinctAndOrderElements(filteredArticles?.Select(item => item.TireSize));
                    });
                }
            }

            return filteredElements ?? new string[0];
        }

        /// <summary>
        /// Works like FilterTireSizes with tire size as a third condition and returns load indexes.
        /// </summary>
        public async Task<string[]> FilterLoadIndex(string filterManufacturer = null, string filterModel = null, string filterTireSize = null)
        {
            var articles = Articles;
            string[] filteredElements = null;

            if (articles != null && articles.Any())
            {
                if (string.IsNullOrWhiteSpace(filterManufacturer) &&
                    string.IsNullOrWhiteSpace(filterModel) &&
                    string.IsNullOrWhiteSpace(filterTireSize))
                {
                    filteredElements = LoadIndexes;
                }
                else
                {
                    await Task.Run(() =>
                    {
                        IEnumerable<TireArticle> filteredArticles = articles;
                        if (!string.IsNullOrWhiteSpace(filterManufacturer))
                            filteredArticles = filteredArticles?.Where(item => item.Manufacturer?.Equals(filterManufacturer, StringComparison.CurrentCultureIgnoreCase) ?? false);
                        if (!string.IsNullOrWhiteSpace(filterModel))
                            filteredArticles = filteredArticles?.Where(item => item.Model?.Equals(filterModel, StringComparison.CurrentCultureIgnoreCase) ?? false);
                        if (!string.IsNullOrWhiteSpace(filterTireSize))
                            filteredArticles = filteredArticles?.Where(item => item.TireSize?.Equals(filterTireSize, StringComparison.CurrentCultureIgnoreCase) ?? false);

                        filteredElements = DistinctAndOrderElements(filteredArticles?.Select(item => item.LoadIndex));
                    });
                }
            }

            return filteredElements ?? new string[0];
        }

        /// <summary>
        /// Works like FilterLoadIndex with load index as a fourth condition and returns speed
        /// indexes.
        /// </summary>
        public async Task<string[]> FilterSpeedIndex(string filterManufacturer = null, string filterModel = null, string filterTireSize = null, string filterLoadIndex = null)
        {
            var articles = Articles;
            string[] filteredElements = null;

            if (articles != null && articles.Any())
            {
                if (string.IsNullOrWhiteSpace(filterManufacturer) &&
                    string.IsNullOrWhiteSpace(filterModel) &&
                    string.IsNullOrWhiteSpace(filterTireSize) &&
                    string.IsNullOrWhiteSpace(filterLoadIndex))
                {
                    filteredElements = SpeedIndexes;
                }
                else
                {
                    await Task.Run(() =>
                    {
                        IEnumerable<TireArticle> filteredArticles = articles;
                        if (!string.IsNullOrWhiteSpace(filterManufacturer))
                            filteredArticles = filteredArticles?.Where(item => item.Manufacturer?.Equals(filterManufacturer, StringComparison.CurrentCultureIgnoreCase) ?? false);
                        if (!string.IsNullOrWhiteSpace(filterModel))
                            filteredArticles = filteredArticles?.Where(item => item.Model?.Equals(filterModel, StringComparison.CurrentCultureIgnoreCase) ?? false);
                        if (!string.IsNullOrWhiteSpace(filterTireSize))
                            filteredArticles = filteredArticles?.Where(item => item.TireSize?.Equals(filterTireSize, StringComparison.CurrentCultureIgnoreCase) ?? false);
                        if (!string.IsNullOrWhiteSpace(filterLoadIndex))
                            filteredArticles = filteredArticles?.Where(item => item.LoadIndex?.Equals(filterLoadIndex, StringComparison.CurrentCultureIgnoreCase) ?? false);

                        filteredElements = DistinctAndOrderElements(filteredArticles?.Select(item => item.SpeedIndex));
                    });
                }
            }

            return filteredElements ?? new string[0];
        }

        /// <summary>
        /// Knuth-Morris-Pratt substring search that returns the index of the first occurrence of
        /// pattern in text, or -1. On a mismatch it uses the lps table to jump back in the pattern
        /// instead of moving i backwards, so each text character is passed over once. Example:
        /// "aab" in "aaab" with lps {0,1,0}: two a's match, 'b' fails against text[2], j falls back
        /// to lps[1] = 1, then "ab" matches at text[2..3] and 4 - 3 = 1 is returned.
        /// </summary>
        protected static int KMPSearch(string text, string pattern)
        {
            int commentLength = text.Length;
            int patternlength = pattern.Length;
            int[] lps = new int[patternlength];
            int j = 0;

            ComputeLPSArray(pattern, patternlength, lps);
            int i = 0;
            while (i < commentLength)
            {
                if (pattern[j] == text[i])
                {
                    j++;
                    i++;
                }
                // The full-match test comes right after the advance so that a match ending on the
                // last text character is found before the loop ends.
                if (j == patternlength)
                    return i - j;
                else if (i < commentLength && pattern[j] != text[i])
                {
                    if (j != 0)
                        j = lps[j - 1];
                    else
                        i++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Fills lps so that lps[i] is the length of the longest proper prefix of pattern[0..i]
        /// that is also a suffix of it; m is the pattern length, and lps must hold at least m
        /// entries. Example "aab": lps[1] = 1 because "a" is both prefix and suffix of "aa", and
        /// lps[2] = 0 because "aab" has no such prefix.
        /// </summary>
        protected static void ComputeLPSArray(string pattern, int m, int[] lps)
        {
            int length = 0;
            int i = 1;
            lps[0] = 0;
            while (i < m)
            {
                if (pattern[i] == pattern[length])
                {
                    length = length + 1;
                    lps[i] = length;
                    i += 1;
                }
                else
                {
                    if (length != 0)
                    {
                        // Falls back to the next shorter matching prefix without advancing i, so
                        // the same character is compared again against that shorter prefix.
                        length = lps[length - 1];
                    }
                    else
                    {
                        // No prefix can be extended at this position, so its entry is zero and the
                        // scan moves on.
                        lps[i] = 0;
                        i += 1;
                    }
                }
            }
        }

        #endregion
    }
}
