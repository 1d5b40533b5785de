/*
 * Keeps the change history of an entity: each HistoryRecord holds who made a change and when, plus
 * one value per changed property. Values are stored as BinaryFormatter bytes and read back only
 * through StoredValueBinder. A value of a type outside the binder's list can be written but throws
 * when it is read.
 */
using Telrovik.DataModels.Base;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace Telrovik.DataModels.Historization
{
	public class EntityHistory : Minimal
	{
		public virtual ICollection<HistoryRecord> Records { get; set; }
	}

	public class HistoryRecord : Minimal
	{
		/// <summary>
		/// Returns null both for a missing property and for one stored as null; TryGetValue tells
		/// the two cases apart.
		/// </summary>
		public object this[string propertyName] =>
			TryGetValue(propertyName, out object value) ? value : null;

		public bool TryGetValue(string propertyName, out object value)
		{
			// Linear search: if a property name appears twice, the first value wins.
			HistoryRecordValue recordValue = Values.FirstOrDefault(v => v.PropertyName == propertyName);
			value = recordValue?.Value;
			return recordValue != null;
		}

		public int EntityHistoryId { get; set; }
		public virtual ICollection<HistoryRecordValue> Values { get; set; }
		public DateTime ModifiedAt { get; set; }
		public virtual Staff.Person ModifiedBy { get; set; }
		public int ModifiedById { get; set; }
	}

	public class HistoryRecordValue : Minimal
	{
		/// <summary>
		/// This column is part of the key at column order 2 and is also the foreign key to Record.
		/// </summary>
		[Key, ForeignKey("Record"), Column(Order = 2)]
		public int RecordId { get; set; }
		public HistoryRecord Record { get; set; }
		public string PropertyName { get; set; }

		[NotMapped]
		public object Value
		{
			// Deserializes on every read, so each get returns a new object graph.
			get => Deserialize(ValueSerialized);
			set
			{
				if (value != null)
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						bf.Serialize(memoryStream, value);
						ValueSerialized = memoryStream.ToArray();
					}
				}
				else
				{
					ValueSerialized = null;
				}
			}
		}


		public static object Deserialize(byte[] value)
		{
			if (value == null)
				return null;

			using (MemoryStream memoryStream = new MemoryStream())
			{
				var bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new StoredValueBinder() };
				// The position is reset to the start after writing, or Deserialize would start
				// reading at the end of the stream.
				memoryStream.Write(value, 0, value.Length);
				memoryStream.Seek(0, SeekOrigin.Begin);
				return bf.Deserialize(memoryStream);
			}
		}

		public byte[] ValueSerialized { get; set; }

		[Serializable, NotMapped]
		public class ListItem : Minimal
		{
			public string TextualRepresentation { get; set; }

			public override string ToString()
			{
				return TextualRepresentation;
			}
		}
	}

	/// <summary>
	/// Lässt beim Lesen gespeicherter Werte nur Typen des Datenmodells, einfache Werte und Listen oder Arrays davon zu.
	/// </summary>
	public sealed class StoredValueBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// An unresolvable type is rejected just like a disallowed one. Because this method
			// never returns null, the formatter cannot fall back to its own type lookup.
			Type type = Type.GetType(typeName + ", " + assemblyName, false);
			if (type == null || !IsAllowed(type))
				throw new SerializationException("Der gespeicherte Typ " + typeName + " ist nicht zugelassen.");
			return type;
		}

		/// <summary>
		/// Recurses into array element types and List&lt;T&gt; type arguments; for example,
		/// List&lt;int[]&gt; passes via int. Other generic collections such as Dictionary are
		/// rejected.
		/// </summary>
		private static bool IsAllowed(Type type)
			=> type.Assembly == typeof(Minimal).Assembly || type.IsPrimitive || type.IsEnum
			|| type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid)
			|| type.IsArray && IsAllowed(type.GetElementType())
			|| type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsAllowed(type.GetGenericArguments()[0]);
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NonTrackingAttribute : Attribute
	{
		public bool HistoryOnly { get; set; } = false;
	}
}
