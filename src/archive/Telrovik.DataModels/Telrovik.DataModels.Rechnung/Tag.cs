/*
 * A named label with a RechnungScope and a soft-delete flag. Its equality, hashing and operators
 * all rest on Name alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    [Serializable]
    public class Tag : Minimal, IEquatable<Tag>
    {
        [Required]
        [Index(IsUnique = true)]
        [MaxLength(100)]
        public string Name { get; set; }

        public RechnungScope Scope { get; set; }

        public bool IsDeleted { get; set; }

        public override bool Equals(object obj)
        {
            return Equals(obj as Tag);
        }

        /// <summary>
        /// Tags with the same Name are equal regardless of Id, Scope or IsDeleted, matching the
        /// unique index on Name. This is what lets the HashSet&lt;Tag&gt; in Rechnung drop
        /// duplicates by name.
        /// </summary>
        public bool Equals(Tag other)
        {
            return other != null &&
                   Name == other.Name;
        }

        public override int GetHashCode()
        {
            // Hashes Name only, so the hash agrees with Equals. A null Name hashes through the
            // default comparer without throwing.
            return unchecked(890389916 * -1521134295) + EqualityComparer<string>.Default.GetHashCode(Name);
        }

        public static bool operator ==(Tag tag1, Tag tag2)
        {
            // Routing through EqualityComparer handles nulls: two nulls are equal, and a null with
            // a non-null Tag is not.
            return EqualityComparer<Tag>.Default.Equals(tag1, tag2);
        }

        public static bool operator !=(Tag tag1, Tag tag2)
        {
            return !(tag1 == tag2);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
