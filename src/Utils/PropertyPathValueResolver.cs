using System;
using System.Linq;

namespace Telrovik.Utils
{
    public static class PropertyPathValueResolver
    {
        /// <summary>
        /// Gibt an, ob jeder Teil des durch Punkte getrennten Pfads eine öffentliche Eigenschaft des bis dahin erreichten Typs benennt.
        /// </summary>
        public static bool IsPropertyPathValid(Type type, string propertyPath)
        {
            foreach (var part in propertyPath.Split('.'))
            {
                var property = type.GetProperties().FirstOrDefault(p => p.Name == part);
                if (property == null)
                    return false;
                type = property.PropertyType;
            }
            return true;
        }
    }
}
