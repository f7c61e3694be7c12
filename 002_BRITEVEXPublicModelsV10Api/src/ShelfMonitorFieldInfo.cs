/*
 * Describes one shelf monitor column by its id, owning type id, order, label, description, width
 * in percent and in characters, and alignment. It also holds a ShelfMonitorType reference.
 */
namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorFieldInfo
    {
        public int Id { get; set; }

        public int ShelfMonitorTypeId { get; set; }

        public int Order { get; set; }

        public string Label { get; set; }

        public string Description { get; set; }

        public int ColumnWidthPercent { get; set; }

        public int ColumnWidthCharacters { get; set; }

        public ShelfMonitorColumnAlignment ColumnAlignment { get; set; }

        public ShelfMonitorType ShelfMonitorType;
    }
}
