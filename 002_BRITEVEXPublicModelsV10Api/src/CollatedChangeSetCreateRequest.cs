/*
 * Asks for a change set to be collated for a client over a date range.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api;

public class CollatedChangeSetCreateRequest
{
    public int ClientId { get; set; }
    public DateTime EndDate { get; set; }
    public DateTime StartDate { get; set; }
}
