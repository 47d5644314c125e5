/*
 * Builds a purchasable product from server JSON: its price type, price, added times and a
 * ProductInfo filled from the nested pay_data object.
 */
using System;

using UnityEngine;

namespace TreasureGame
{
	public class ProductData {
		public float			Price;
		public int				AddTimes;
		public ProductInfo		Product;
		public EPriceType		PriceType	= EPriceType.NONE;

		public ProductData() {}
		public ProductData(JSON Data) {
			// Enum.Parse throws if the type string does not match an EPriceType member name.
			PriceType		= (EPriceType) Enum.Parse(typeof(EPriceType), Data.ToString("type"));
			Price			= Data.ToFloat("price");
			AddTimes		= Data.ToInt("times");

			JSON _PayData	= Data.ToJSON("pay_data");
			Product			= new ProductInfo();
			Product.SetBaseValues(_PayData);
		}
	}
}
