using BRITEVEX.PublicModels.V1_0.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services
{
    /// <summary>
    /// Both methods return an empty list instead of throwing. Save returns the stored list,
    /// which callers should use in place of what they sent.
    /// </summary>
    public interface IClientRequiredNoteService
    {
        Task<List<ClientRequiredAdvisorNote>> GetRequiredAdvisorNotesForClient();
        Task<List<ClientRequiredAdvisorNote>> Save(List<ClientRequiredAdvisorNote> clientRequiredAdvisorNotes);
    }
}
