using System;

namespace LANNELIO
{
    /// <summary>
    /// Provides methods that are relatively generic for System.Version type.
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// Determines whether second version object is equal to the first version object. 
        /// Build or revision values that equal zero are taken as "small versions" and treated like -1 if the other version build or revision value is -1.
        /// </summary>
        /// <param name="v1">source version to compare with</param>
        /// <param name="v2">other version</param>
        /// <returns>True if versions are relatively equal</returns>
        public static bool EqualsRelative(this Version v1, Version v2)
        {
            // Covers both null and the same instance.
            if (v1 == v2)
                return true;
            if (v1 == null)
                return false;
            if (v2 == null)
                return false;

            if (v1.Major == v2.Major && v1.Minor == v2.Minor)
            {
                // A missing part (-1) and 0 count as equal, e.g. 1.2 equals 1.2.0 and 1.2.0.0.
                if (v1.Build == v2.Build || (v1.Build == -1 && v2.Build == 0) || (v1.Build == 0 && v2.Build == -1))
                {
                    if (v1.Revision == v2.Revision || (v1.Revision == -1 && v2.Revision == 0) || (v1.Revision == 0 && v2.Revision == -1))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether second version object is equal to the first version object, considering -1 and 0 as "not equal".
        /// </summary>
        /// <param name="v1">source version to compare with</param>
        /// <param name="v2">other version</param>
        /// <returns>0: equal, 1: v1 greater than v2, -1: v1 lower than v2</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static int CompareRelative(this Version v1, Version v2)
        {
            if (v1 == v2)
                return 0;
            if (v1 == null)
                throw new ArgumentNullException(nameof(v1));
            if (v2 == null)
                throw new ArgumentNullException(nameof(v2));

            if (v1.Major != v2.Major)
                return v1.Major >= v2.Major ? 1 : -1;
            
            if (v1.Minor != v2.Minor)
                return v1.Minor >= v2.Minor ? 1 : -1;
            
            // A missing build on either side skips the build comparison, so 1.2 against 1.2.5
            // falls through to revision.
            if (v1.Build != v2.Build && v1.Build > -1 && v2.Build > -1)
                return v1.Build >= v2.Build ? 1 : -1;
            
            if (v1.Revision != v2.Revision && v1.Revision > -1 && v2.Revision > -1)
                return v1.Revision >= v2.Revision ? 1 : -1;
            return 0;
        }
    }
}
