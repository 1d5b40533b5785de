using Telrovik.DataModels.Base;
using Telrovik.DataModels.Business;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.IBL
{
    /// <summary>
    /// Anweisungsarten
    /// </summary>
    public class Anweisungsart : Minimal
    {

        /// <inheritdoc/>
        public int Order { get; set; }

        /// <inheritdoc/>
        [Required]
        public string Name { get; set; }
    }
}
