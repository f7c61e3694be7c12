/*
 * Wraps a payload of any type T with metadata that is stamped once, when the constructor runs.
 */
using System;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace BRITEVEX.PublicModels.V1_0.Events;

public class EventNotification<T>
{
    public MetaData MetaData { get; set; }
    public T Data { get; set; }

    public EventNotification(T data)
    {
        // Version is the third dot-separated part of T's full name with V removed and _ turned
        // into a dot. For example, BRITEVEX.PublicModels.V1_0.Events.ComplianceEventNotification
        // gives V1_0 and then 1.0. A T with fewer than three name parts throws here.
        MetaData = new MetaData
        {
            GenerationUtcDate = DateTime.UtcNow,
            Version = typeof(T).FullName.Split('.')[2].Replace("V", "").Replace("_", "."),
            EventType = typeof(T).Name,
            CreatedBy = Assembly.GetCallingAssembly().GetName().Name
        };
        Data = data;
    }
}
