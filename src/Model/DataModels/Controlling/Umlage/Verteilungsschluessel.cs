using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Telrovik.DataModels.Attributes;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Permission;

namespace Telrovik.DataModels.Controlling.Umlage
{
    /// <summary>
    /// Abstrakter Verteilungsschlüssel
    /// </summary>
    public abstract class Verteilungsschlüssel<TSchlüssel, TBaseObject> : Verteilungsschlüssel where TSchlüssel : Schlüsselwert<TBaseObject>
                                                                                    where TBaseObject : BusinessBaseObject, IBusinessBaseBebuchbar
    {
        /// <summary>
        /// Basis Schlüsselwerte
        /// </summary>
        public virtual IList<TSchlüssel> Schlüsselwerte { get; set; }

    }

    /// <summary>
    /// Abstrakter Verteilungsschlüssel
    /// </summary>
    [DefaultPermission(CanCreate = true, CanWrite = true)]
    [RequiredFunction(RequiredFunctionAttribute.AccessType.Write, 131594u)]
    public abstract class Verteilungsschlüssel : EntityBase
    {

        /// <summary>
        /// Name
        /// </summary>
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Bezeichnung der Basiseinheit
        /// </summary>
        [Required]
        public string Einheit { get; set; }


        /// <summary>
        /// Basis
        /// </summary>
        public BasisType BasisType { get; set; }

        /// <summary>
        /// Basisjahr
        /// </summary>
        public short BasisYear { get; set; }
    }
}
