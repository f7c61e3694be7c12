/*
 * Carries the list of client-required advisor notes to be updated.
 */
using System.Collections.Generic;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class ClientRequiredAdvisorNotesUpdateRequest
{
    public List<ClientRequiredAdvisorNote> ClientRequiredAdvisorNotes { get; set; }
}
