/*
 * Looks up, once, where each known column sits in a tire DataTable, so rows can be read by integer
 * index instead of by name. Most column names come from TireArticle property names through nameof.
 * The rest are a literal ID column and two extra columns named by the constants here.
 */
using System;
using System.Data;
using Tirescan.Core;

namespace Tirescan.Gui
{
    internal class TireTableColumns
    {
        /// <summary>
        /// These name extra columns outside the TireArticle properties: one holds the article
        /// object itself and one holds the match score. A table must use these exact names for the
        /// lookups below to find them.
        /// </summary>
        public const string COLUMN_NAME_TIRE_ARTICLE_OBJECT = "ArticleObject";
        public const string COLUMN_NAME_SCORE = "MatchScore";

        public int ColumnIdIndex { get; }
        public int ColumnManufacturerIndex { get; }
        public int ColumnModelIndex { get; }
        public int ColumnTireSizeIndex { get; }
        public int ColumnLoadIndexIndex { get; }
        public int ColumnSpeedIndexIndex { get; }
        public int ColumnSeasonIndex { get; }
        public int ColumnSearchPatternIndex { get; }
        public int ColumnOeLabelsIndex { get; }
        public int ColumnRunFlatIndex { get; }
        public int ColumnSealInsideIndex { get; }
        public int ColumnStudsIndex { get; }
        public int ColumnNoiseCancellingIndex { get; }
        public int ColumnAdditonalLabelsIndex { get; }
        public int ColumnTireArticleObject { get; }
        public int ColumnScoreIndex { get; }

        /// <summary>
        /// Indexes are read only here, so columns added, removed or reordered later are not
        /// reflected. DataColumnCollection.IndexOf returns -1 for a name the table lacks, so any
        /// index may be -1, and a -1 index cannot be used to read a row.
        /// </summary>
        public TireTableColumns(DataTable dataTable)
        {
            ArgumentNullException.ThrowIfNull(dataTable, nameof(dataTable));

            ColumnIdIndex = dataTable.Columns.IndexOf("ID");
            // nameof ties each lookup to the property name, so renaming a TireArticle property
            // also changes the column name searched for.
            ColumnManufacturerIndex = dataTable.Columns.IndexOf(nameof(TireArticle.Manufacturer));
            ColumnModelIndex = dataTable.Columns.IndexOf(nameof(TireArticle.Model));
            ColumnTireSizeIndex = dataTable.Columns.IndexOf(nameof(TireArticle.TireSize));
            ColumnLoadIndexIndex = dataTable.Columns.IndexOf(nameof(TireArticle.LoadIndex));
            ColumnSpeedIndexIndex = dataTable.Columns.IndexOf(nameof(TireArticle.SpeedIndex));
            ColumnSeasonIndex = dataTable.Columns.IndexOf(nameof(TireArticle.Season));
            ColumnSearchPatternIndex = dataTable.Columns.IndexOf(nameof(TireArticle.SearchPatterns));
            ColumnOeLabelsIndex = dataTable.Columns.IndexOf(nameof(TireArticle.OeLabels));
            ColumnRunFlatIndex = dataTable.Columns.IndexOf(nameof(TireArticle.RunFlat));
            ColumnSealInsideIndex = dataTable.Columns.IndexOf(nameof(TireArticle.SealInside));
            ColumnStudsIndex = dataTable.Columns.IndexOf(nameof(TireArticle.HasStuds));
            ColumnNoiseCancellingIndex = dataTable.Columns.IndexOf(nameof(TireArticle.NoiseCancelling));
            ColumnAdditonalLabelsIndex = dataTable.Columns.IndexOf(nameof(TireArticle.AdditionalLabels));
            ColumnTireArticleObject = dataTable.Columns.IndexOf(COLUMN_NAME_TIRE_ARTICLE_OBJECT);
            ColumnScoreIndex = dataTable.Columns.IndexOf(COLUMN_NAME_SCORE);
        }
    }
}
