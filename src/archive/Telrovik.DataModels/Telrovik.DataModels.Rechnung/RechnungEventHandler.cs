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

            int? a = (int?)context.Entry(entity).OriginalValues.GetValue<int?>("PrüfungId");
            Rechnung rechnung = (Rechnung)entity;
            int num = context
                .Set<Rechnung>()
                .AsNoTracking()
                .WithId(rechnung.Id)
                .Select((Rechnung r) => r.PastPrüfungen.Count)
                .DefaultIfEmpty(0)
                .SingleOrDefault<int>();

            if (((!a.HasValue ? 0 : (rechnung.PrüfungId.HasValue ? 1 : (rechnung.AnFiBuÜbermittelt ? 1 : 0))) != 0) && rechnung.PrüfungId != a.GetValueOrDefault())
            {
                ICollection<Prüfung> pastPrüfungen = rechnung.PastPrüfungen;
                if ((pastPrüfungen?.Count ?? 0) >= num)
                {
                    Prüfung item = context.Set<Prüfung>().Find(new object[] { a.Value });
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
