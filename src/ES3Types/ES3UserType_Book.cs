/*
 * Saves and loads Book objects with Easy Save 3. WriteObject writes each listed field as a named
 * property. ReadObject walks the saved property names and assigns each match back to the Book,
 * skipping names it does not know. The one-argument ReadObject creates a fresh Book and fills it
 * through the two-argument overload. The array type reads this type's static Instance, so a Book
 * type object has to be created before it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute(new string[]{"name", "number", "typeSetter", "bookType", "bookshelf", "price", "level", "readers"})]
	public class ES3UserType_Book : ES3ObjectType
	{
		// Set by the constructor; other types, such as the array type below, read it to reach this
		// serializer.
		public static ES3Type Instance = null;

		public ES3UserType_Book() : base(typeof(Book)){ Instance = this; priority = 1; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (Book)obj;
			
			writer.WriteProperty("name", instance.name, ES3Type_string.Instance);
			writer.WriteProperty("number", instance.number, ES3Type_int.Instance);
			writer.WriteProperty("typeSetter", instance.typeSetter, ES3Type_int.Instance);
			// bookType is written with a type looked up or created for BookTypes, while the read
			// side calls Read<BookTypes>() without passing a type.
			writer.WriteProperty("bookType", instance.bookType, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(BookTypes), true));
			// bookshelf is written by reference rather than as a full copy, so on load it resolves
			// to a FurnitureScript instead of a new one.
			writer.WritePropertyByRef("bookshelf", instance.bookshelf);
			writer.WriteProperty("price", instance.price, ES3Type_int.Instance);
			writer.WriteProperty("level", instance.level, ES3Type_int.Instance);
			writer.WriteProperty("readers", instance.readers, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<SmithScript>), true));
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Book)obj;
			// Properties arrive in the order they were saved. Names with no case are skipped, and
			// fields absent from the save keep the values the Book already had.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "name":
						instance.name = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "number":
						instance.number = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "typeSetter":
						instance.typeSetter = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "bookType":
						instance.bookType = reader.Read<BookTypes>();
						break;
					case "bookshelf":
						instance.bookshelf = reader.Read<FurnitureScript>();
						break;
					case "price":
						instance.price = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "level":
						instance.level = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "readers":
						instance.readers = reader.Read<System.Collections.Generic.List<SmithScript>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new Book();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_BookArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3UserType_Book.Instance is read here, so it is still null unless a Book type object
		/// was constructed earlier.
		/// </summary>
		public ES3UserType_BookArray() : base(typeof(Book[]), ES3UserType_Book.Instance)
		{
			Instance = this;
		}
	}
}
