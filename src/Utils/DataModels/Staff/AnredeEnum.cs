/*
 * DataContract serialization writes the EnumMember strings männlich and weiblich instead of the
 * member names Male and Female.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Telrovik.DataModels.Staff
{
    [DataContract]
    public enum Sex
    {
        [EnumMember(Value = "männlich")]
        Male,
        [EnumMember(Value = "weiblich")]
        Female
    }
}
