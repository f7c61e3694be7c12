/*
 * Abstract base that gives the four identifier classes their shared Guid.
 */
using System;

namespace BRITEVEX.PublicModels.V1_0.Api
{
    public abstract class SecurityIdentifierBase
    {
        public Guid SecurityIdentifierId { get; set; }
    }
}
