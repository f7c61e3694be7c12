/*
 * Holds one column setting for a language and security type. It has the same order, label,
 * description, width and alignment fields as ShelfMonitorFieldInfo, but names a data point and
 * field type instead of referencing a ShelfMonitorType.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorFieldSetting
    {
        public int Id { get; set; }
        public string Language { get; set; }
        public int SecurityTypeId { get; set; }
        public string DataPointName { get; set; }
        public ShelfMonitorFieldType ShelfMonitorFieldType { get; set; }
        public int Order { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public int ColumnWidthPercent { get; set; }
        public int ColumnWidthCharacters { get; set; }
        public ShelfMonitorColumnAlignment ColumnAlignment { get; set; }
    }
}
