/*
 * A PrüfungsbeziehungBase that also implements IHasTarget and adds no members of its own.
 */
using System.ComponentModel.Composition;
using Telrovik.DataModels.Base;

namespace Telrovik.DataModels.Rechnung
{
    public class Startbeziehung : PrüfungsbeziehungBase, IHasTarget
    {

    }
}
