/*
 * AttachmentList groups the Files and Tasks attached to an owner; each File records its name,
 * size, uploader, upload time and a Beschreibung.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataModels.Attachment
{
    public class AttachmentList : Minimal
    {
        public virtual ICollection< File> Files { get; set; }

        public virtual ICollection<Task> Tasks { get; set; }
    }

    public class File : Minimal
    {
        public string Name { get; set; }

        public long Size { get; set; }

        public virtual Person UploadedBy { get; set; }

        /// <summary>
        /// Non-nullable, so every File needs an uploading Person.
        /// </summary>
        public int UploadedById { get; set; }

        public DateTime UploadedAt { get; set; }

        public string Beschreibung { get; set; }
    }
}
