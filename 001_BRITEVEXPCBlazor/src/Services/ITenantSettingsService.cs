/*
 * Declares loading editable tenant settings and saving a list back, with a bool result.
 */
using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface ITenantSettingsService
{
    Task<List<EditableSetting>> Get();
    Task<bool> Save(List<EditableSetting> editableSettings);
}
