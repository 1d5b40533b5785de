using System;

namespace Telrovik.Shared
{
    /// <summary>
    /// Lizenzpflichtige Module.
    /// </summary>
    public enum LicenseModule
    {
        Steuerung,
        Unternehmenssteuerung
    }

    /// <summary>
    /// Kennzeichnet eine Eigenschaft, die nur mit dem lizenzierten Modul genutzt werden darf. Der Datenserver liest sie.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RequiredModuleAttribute : Attribute
    {
        public RequiredModuleAttribute(LicenseModule module)
        {
            Module = module;
        }

        public LicenseModule Module { get; }
    }
}
