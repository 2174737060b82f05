/*
 * Event data carrying the tire article that was selected, fixed when the event is raised.
 */
using System;
using Tirescan.Core;

namespace Tirescan.Gui
{
    public class TireArticleSelectedEventArgs : EventArgs
    {
        public TireArticle SelectedTireArticle { get; }

        public TireArticleSelectedEventArgs(TireArticle selectedTireArticle)
        {
            SelectedTireArticle = selectedTireArticle;
        }
    }
}
