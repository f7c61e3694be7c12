/*
 * Holds the version, UTC creation time, event type name and calling assembly name that
 * EventNotification fills in for its payload.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BRITEVEX.PublicModels.V1_0.Events;

public class MetaData
{
    public string Version { get; set; }
    public DateTime GenerationUtcDate { get; set; }
    public string EventType { get; set; }
    public string CreatedBy { get; set; }
}
