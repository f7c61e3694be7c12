using BRITEVEX.PublicModels.V1_0.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BRITEVEX.PC.Blazor.Services
{
    /// <summary>
    /// Both methods return an empty list instead of throwing.
    /// </summary>
    public interface IClientRequiredNoteService
    {
        Task<List<ClientRequiredAdvisorNote>> GetRequiredAdvisorNotesForClient();
        Task<List<ClientRequiredAdvisorNote>> Save(List<ClientRequiredAdvisorNote> clientRequiredAdvisorNotes);
    }
}
