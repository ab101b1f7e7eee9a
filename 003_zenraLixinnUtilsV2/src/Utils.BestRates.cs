using System;
using System.Collections;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace zenraLix.innUtilsV2
{
	public partial class Utils
	{
		/// <summary>
		/// The cheaper of two rate plans' nightly rates, night by night. Each list holds one ListItem
		/// a night (Text the amount, Value the rate ID); on equal amounts the first list's night stays.
		/// The result has as many nights as the shorter list.
		/// </summary>
		public ArrayList getBestRates(ArrayList firstRates, ArrayList secondRates, int adults, int children, SqlConnection conn)
		{
			ArrayList bestRates = new ArrayList();
			for (int night = 0; night < Math.Min(firstRates.Count, secondRates.Count); night++)
			{
				ListItem first = (ListItem)firstRates[night];
				ListItem second = (ListItem)secondRates[night];
				bestRates.Add(Convert.ToDouble(second.Text) < Convert.ToDouble(first.Text) ? second : first);
			}
			return bestRates;
		}
	}
}
