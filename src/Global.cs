/*
 * Shared static tuning values: z depths for layering, a map of 24 by 18 cells each 3 units long,
 * move speeds and ranges, and gold conversion rates.
 */
using UnityEngine;

namespace miritra.doll
{
	public class Global 
	{	
		public static int playerZ = -2;
		public static int clipZ = -3;
		public static int gemStoneZ = -4;
		
		public static float unitLenth = 3;
		public static int widthUnitNum = 24;
		public static int heightUnitNum = 18;
		
		public static float mapMinX = 0 ;
		public static float mapMinY = 0;
		/// <summary>
		/// Bounds come to 72 by 54, computed from the unit values when the type initializes.
		/// </summary>
		public static float mapMaxX = unitLenth * widthUnitNum;
		public static float mapMaxY = unitLenth * heightUnitNum;
		
		
		public static float moveSpeed = 3;
		public static float quickMoveSpeed = 4.5f;
		
		public static float shootDistance = 4;
		public static float sightDistance = 4;
		
		public static int gemConversionRate = 1;
		public static int personerConversionRate = 20;
		public static int bonusConversionRate = 10;
	}
}
