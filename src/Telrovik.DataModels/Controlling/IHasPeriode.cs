/*
 * Read-only contract for types exposing a Periode DateTime; each implementer decides how that
 * value is produced.
 */
using DelegateDecompiler;
using Telrovik.DataModels.Controlling.Common;
using Telrovik.Shared;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Telrovik.DataModels.Controlling.Finanzcontrolling
{

    public interface IHasPeriode
    {
        DateTime Periode { get; }
    }
}
