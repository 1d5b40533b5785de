/*
 * Summing-node contract: a summing parent, a nullable ParentId, and children viewed as
 * BusinessBaseObject.
 */
using System.Collections.Generic;

namespace Telrovik.DataModels.Business
{
    public interface IBusinessBaseSumme
    {
        IBusinessBaseSumme Parent { get; set; }

        int? ParentId { get; set; }

        ICollection<BusinessBaseObject> Children { get; set; }
    }
}
