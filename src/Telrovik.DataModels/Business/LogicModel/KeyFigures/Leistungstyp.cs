/*
 * Leistungstyp is a lookup entry with a Name, a Remark, an Order number and a module-gated
 * IsSteuerbar flag.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.Shared;

namespace Telrovik.DataModels.Business
{
    public class Leistungstyp : Minimal
    {
        /// <summary>
        /// Unique and at most 50 characters, but not Required.
        /// </summary>
        [MaxLength(50), Index(IsUnique = true)]
        public string Name { get; set; }

        public string Remark { get; set; }

        public int Order { get; set; }

        [RequiredModule(LicenseModule.Steuerung)]
        public bool IsSteuerbar { get; set; }

    }
}
