/*
 * Carries the report as raw bytes in ExcelFile, which stays null after the empty constructor.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfAnalyzerExcelReportCreateResponse
    {
        public ShelfAnalyzerExcelReportCreateResponse()
        {
        }

        public ShelfAnalyzerExcelReportCreateResponse(byte[] excelFile)
        {
            // Keeps the caller's array reference without copying it, so later changes to that
            // array show through.
            ExcelFile = excelFile;
        }

        public byte[] ExcelFile { get; set; }
    }
}
