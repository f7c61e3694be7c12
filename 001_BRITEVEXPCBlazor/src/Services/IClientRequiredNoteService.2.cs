using BRITEVEX.PublicModels.V1_0.Api;

namespace BRITEVEX.PC.Blazor.Services;

public interface IClientRequiredNoteService
{
    /// <summary>
    /// Save returns the stored list, which callers should use in place of what they sent.
    /// </summary>
    Task<List<ClientRequiredAdvisorNote>> GetRequiredAdvisorNotesForClient();
    Task<List<ClientRequiredAdvisorNote>> Save(List<ClientRequiredAdvisorNote> clientRequiredAdvisorNotes);
}
