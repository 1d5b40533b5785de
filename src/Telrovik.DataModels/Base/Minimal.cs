/*
 * Base entity with a database-generated Id and Id-based equality.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Base
{
    [Serializable]
    public abstract class Minimal
    {
        [Key, Column(Order = 1), DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as Minimal;
            // obj must be this type or a subtype with the same Id; unsaved entities with Id 0
            // equal only themselves.
            return other != null &&
                   GetType().IsAssignableFrom(obj.GetType()) &&
                   Id == other.Id &&
                   (Id != 0 || ReferenceEquals(this, other));
        }

        public override int GetHashCode()
        {
            // The hash depends only on Id, so it changes once an Id is assigned.
            return 2108858624 + Id.GetHashCode();
        }
    }
}
