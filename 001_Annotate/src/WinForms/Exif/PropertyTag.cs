/*
 * Wraps a GDI+ PropertyItem and turns its raw bytes into typed .NET values, chosen by the item's
 * metadata type. Type and Id cast the item's numeric fields to enums, and TagName is the name of
 * the Id enum. Value hands off to the static GetValue, which can also be used on its own for any
 * PropertyItem.
 */
using System;
using System.Drawing.Imaging;
using System.Text;
using PropertyTagType = Annotate.Core.Export.MetadataExport.MetadataType;

namespace Annotate.WinForms.Exif
{
	/// <summary>
	/// Exif Tags
	/// </summary>
	public class PropertyTag
	{
        /// <summary>
        /// This one shared encoder serves all instances. It decodes Text tags as ASCII.
        /// </summary>
        private static ASCIIEncoding encoding = new ASCIIEncoding();
		private PropertyItem prop;
		
		///<summary>
		///Constructor.  Passes a <see cref="System.Drawing.Imaging.PropertyItem" />.
		///</summary>
		/// <param name="propertyItem">PropertyItem to wrap.</param>
		public PropertyTag( PropertyItem propertyItem )
		{
			prop = propertyItem;
		}
		/// <summary>
		/// Get the type of the EXIF property
		/// </summary>
		public PropertyTagType Type
		{
			get { return ((PropertyTagType)prop.Type); }
		}

		/// <summary>
		/// Get the id of the EXIF property
		/// </summary>
		public PropertyTagId Id
		{
			get { return ((PropertyTagId)prop.Id); }
		}

		/// <summary>
		/// Get the name of the tag
		/// </summary>
		public string TagName
		{
			// Enum ToString gives the member name. An ID with no matching member comes back as its
			// number written as text.
			get { return GetNameFromId( Id ); }
		}

		/// <summary>
		/// Get the value of the tag
		/// </summary>
		public object Value
		{
			get { return GetValue( prop ); }
		}

		public static object GetValue( PropertyItem item )
		{
			if ( item == null )
			{
				// A null item gives null instead of an exception.
				return null;
			}

			// In every branch, one element comes back as a bare value and several come back as an
			// array, so callers must check the runtime type of the result.
			PropertyTagType type = (PropertyTagType)item.Type;
			switch ( type )
			{
				case PropertyTagType.Byte:
				{
					if ( item.Value.Length == 1 )
					{
						return (item.Value[0]);
					}
					else
					{
						return (item.Value);
					}
				}

				case PropertyTagType.Text:
				{
					if ( item.Value != null )
					{
						// The last byte is left out of the count, which drops the string's
						// terminating null byte. A 6-byte value gives 5 characters.
						return (encoding.GetString( item.Value, 0, item.Len - 1 ));
					}
					else
					{
						return ("");
					}
				}

				case PropertyTagType.Short:
				{
					// The number of values is Len divided by 2, rounded down. With Len 6 this
					// reads three UInt16 values at offsets 0, 2 and 4, in the machine's byte
					// order. An odd trailing byte is ignored.
					UInt16[] values = new UInt16[item.Len/2];
					for( int index = 0; index < values.Length; index++ )
					{
						values[index] = BitConverter.ToUInt16( item.Value, index*2 );
					}
					if ( values.Length == 1 )
					{
						return (values[0]);
					}
					else
					{
						return (values);
					}
				}

				case PropertyTagType.Long:
				{
					// Each value takes 4 bytes. With Len 8 this reads two UInt32 values at offsets
					// 0 and 4.
					UInt32[] values = new UInt32[item.Len/4];
					for( int index = 0; index < values.Length; index++ )
					{
						values[index] = BitConverter.ToUInt32( item.Value, index*4 );
					}
					if ( values.Length == 1 )
					{
						return (values[0]);
					}
					else
					{
						return (values);
					}
				}

				case PropertyTagType.Rational:
				{
					// Each rational takes 8 bytes: a 4-byte numerator and then a 4-byte
					// denominator. With Len 16 this reads pairs at offsets 0/4 and 8/12.
					Fraction[] values = new Fraction[item.Len/8];
					for( int index = 0; index < values.Length; index++ )
					{
						UInt32 numerator = 1;
						numerator = BitConverter.ToUInt32(item.Value, index*8);
						UInt32 denominator = BitConverter.ToUInt32( item.Value, (index*8)+4);
						values[index] = new Fraction(numerator, denominator);
					    if (values[index] == null)
					    {
					        System.Windows.Forms.MessageBox.Show("Null");
					    }
					}
					if ( values.Length == 1 )
					{
						return (values[0]);
					}
					else
					{
						return (values);
					}
				}

                case PropertyTagType.Undefined:
                {
                    // Undefined data is handled just like Byte: a single byte, or the raw array.
                    if ( item.Value.Length == 1 )
                    {
                        return (item.Value[0]);
                    }
                    else
                    {
                        return (item.Value);
                    }
                }

				case PropertyTagType.Slong:
				{
					Int32[] values = new Int32[item.Len/4];
					for( int index = 0; index < values.Length; index++ )
					{
						values[index] = BitConverter.ToInt32( item.Value, index*4 );
					}
					if ( values.Length == 1 )
					{
						return (values[0]);
					}
					else
					{
						return (values);
					}
				}

				case PropertyTagType.SRational:
				{
					// This matches the Rational branch, but reads both halves as signed Int32.
					Fraction[] values = new Fraction[item.Len/8];
					for( int index = 0; index < values.Length; index++ )
					{
						Int32 numerator = BitConverter.ToInt32(item.Value, index*8);
						Int32 denominator = BitConverter.ToInt32( item.Value, (index*8)+4);
						values[index] = new Fraction(numerator, denominator);
					}
					if ( values.Length == 1 )
					{
						return (values[0]);
					}
					else
					{
						return (values);
					}
				}

				default:
				{
					// Any type not listed above is returned as raw bytes, with a single byte
					// unwrapped.
					if ( item.Value.Length == 1 )
					{
						return (item.Value[0]);
					}
					else
					{
						return (item.Value);
					}
				}
			}

		}

		/// <summary>
		/// Get the Tag name from the <see cref="PropertyTagId"/>
		/// </summary>
		/// <param name="id"><see cref="PropertyTagId"/></param>
		/// <returns>Name of id the <see cref="PropertyTagId"/></returns>
		private string GetNameFromId( PropertyTagId id )
		{
			return( id.ToString() );
		}
	}
}
