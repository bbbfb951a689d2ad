/*
 * Lists the rank image keys in order: bronze, silver, gold and diamond, with three steps each.
 */
using UnityEngine;

namespace AppConst
{
	public static class RANKS
	{
		/// <summary>
		/// Twelve keys in all, so a valid index runs from 0 to 11, and each tier starts every third
		/// index.
		/// </summary>
		public static string[] KEYS = {
			"img_grade_bronze_1",
			"img_grade_bronze_2",
			"img_grade_bronze_3",
			"img_grade_silver_1",
			"img_grade_silver_2",
			"img_grade_silver_3",
			"img_grade_gold_1",
			"img_grade_gold_2",
			"img_grade_gold_3",
			"img_grade_diamond_1",
			"img_grade_diamond_2",
			"img_grade_diamond_3",
		};
	}
}
