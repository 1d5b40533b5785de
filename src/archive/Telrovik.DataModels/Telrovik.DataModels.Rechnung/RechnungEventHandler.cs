/*
 * Keeps a history of replaced Prüfungen on a Rechnung during save. OnSave acts only on modified
 * entries. When a set PrüfungId changes to another Prüfung, or is cleared while AnFiBuÜbermittelt
 * is true, the previous Prüfung is added to PastPrüfungen. OnDelete does nothing.
 */
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using Telrovik.DataModels.Base;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.DataModels.Rechnung
{
    internal class RechnungEventHandler : IEntityEventHandler
    {
        public void OnDelete(Minimal entity, DbContext context)
        {
        }

        public void OnSave(Minimal entity, DbContext context)
        {
            if (context.Entry(entity).State != EntityState.Modified)
            {
                return;
            }

            // The original value from the change tracker is the only way to learn which Prüfung
            // was replaced, since the entity already holds the new key.
            int? originalPrüfungId = context.Entry(entity).OriginalValues.GetValue<int?>("PrüfungId");
            Rechnung rechnung = (Rechnung)entity;
            // Reads the stored PastPrüfungen count without tracking. DefaultIfEmpty(0) yields 0
            // when no matching row exists.
            int storedPastPrüfungenCount = context
                .Set<Rechnung>()
                .AsNoTracking()
                .WithId(rechnung.Id)
                .Select(r => r.PastPrüfungen.Count)
                .DefaultIfEmpty(0)
                .SingleOrDefault();

            if (originalPrüfungId.HasValue && (rechnung.PrüfungId.HasValue || rechnung.AnFiBuÜbermittelt) && rechnung.PrüfungId != originalPrüfungId.Value)
            {
                // Appends only if the in-memory collection is at least as large as the stored one.
                // With 2 stored and only 1 loaded, nothing is added; with 2 or more loaded, the
                // old Prüfung is appended.
                if ((rechnung.PastPrüfungen?.Count ?? 0) >= storedPastPrüfungenCount)
                {
                    // Find returns an already tracked Prüfung from the context before it queries
                    // the database.
                    Prüfung item = context.Set<Prüfung>().Find(originalPrüfungId.Value);
                    if (rechnung.PastPrüfungen == null)
                    {
                        rechnung.PastPrüfungen = new Collection<Prüfung>
                        {
                            item
                        };
                    }
                    else
                    {
                        rechnung.PastPrüfungen.Add(item);
                    }
                }
            }
        }
    }
}
