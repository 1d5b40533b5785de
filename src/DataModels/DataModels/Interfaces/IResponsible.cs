/*
 * Requires a Verantwortlicher (marked Required, with a non-nullable id) and allows an optional
 * Stellvertreter through a nullable StellvertreterId.
 */
using Telrovik.DataModels.Staff;
using System.ComponentModel.DataAnnotations;

namespace Telrovik.DataModels.Interfaces
{
    public interface IResponsible
    {
        [Required]
        Person Verantwortlicher { get; set; }

        int VerantwortlicherId { get; set; }

        Person Stellvertreter { get; set; }

        int? StellvertreterId { get; set; }
    }
}
