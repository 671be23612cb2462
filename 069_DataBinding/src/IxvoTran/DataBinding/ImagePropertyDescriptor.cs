/*
 * Extends the general property descriptor so that its Converter is one ImageConverterEx, created
 * with the descriptor and returned on every request.
 */
using System;
using System.ComponentModel;

namespace IxvoTran.DataBinding
{
	internal class ImagePropertyDescriptor : GeneralPropertyDescriptor
	{
		private ImageConverterEx _converter;

		public ImagePropertyDescriptor(Type componentType, string propertyName)
			: base(componentType, propertyName)
		{
			_converter = new ImageConverterEx();
		}

		public override TypeConverter Converter
		{
			get 
			{
				return _converter; 
			}
		}
	}
}
