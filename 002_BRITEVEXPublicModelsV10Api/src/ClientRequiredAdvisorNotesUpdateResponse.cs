/*
 * Returns a list of client-required advisor notes, in the same shape as the read response.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class ClientRequiredAdvisorNotesUpdateResponse
{
    public List<ClientRequiredAdvisorNote> ClientRequiredAdvisorNotes { get; set; }
}
