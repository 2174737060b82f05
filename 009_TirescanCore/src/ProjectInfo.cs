/*
 * Pairs a map project with optional extra save and load data; AdditionalInformation is get-only,
 * so it stays null unless the two-argument constructor supplies it.
 */
namespace Tirescan.Core
{
    internal class ProjectInfo
    {
        public ProjectInfo(Tirescan.Data.IMapProject project)
        {
            Project = project;
        }

        public ProjectInfo(Tirescan.Data.IMapProject project, AdditionalSaveLoadInformation additionalInformation) : this(project)
        {
            AdditionalInformation = additionalInformation;
        }

        public Tirescan.Data.IMapProject Project { get; set; }

        public AdditionalSaveLoadInformation AdditionalInformation { get; }
    }
}
