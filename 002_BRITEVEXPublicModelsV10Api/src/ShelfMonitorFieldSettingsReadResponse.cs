/*
 * Returns a list of ShelfMonitorFieldSetting, which stays null until assigned because no
 * constructor creates it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public class ShelfMonitorFieldSettingsReadResponse
    {
        public List<ShelfMonitorFieldSetting> ShelfMonitorFieldSettingList { get; set; }
    }
}
