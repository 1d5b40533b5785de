/*
 * Holds nullable deletion data: when it happened (DeletedAt) and which Person did it, as an id
 * plus a reference.
 */
using Telrovik.DataModels.Staff;
using System;

namespace Telrovik.DataModels.Interfaces
{
    public interface INotDeletable
    {
        DateTime? DeletedAt { get; set; }
        int? DeletedById { get; set; }
        Person DeletedBy { get; set; }
    }
}
