/*
 * Models one rate or package as loaded from the database, saves it with its season, room-class,
 * source and component links, and queues availability rows when it changes. The constructor picks
 * the loader by rate type: fillRateDetails for a plain rate, fillPackageDetails for type 3. Both
 * loaders read the first row of a RateQueries result into the fields. Both then build child Rate
 * objects, so loading one rate can load a whole chain of linked rates. saveRate and savePackage
 * write through a caller-supplied SqlCommand and replace rateID with the id the database returns.
 * CreateScope and createSendAvailabilityRow use that rateID to queue rows through innUtilBase on
 * this instance's innUtilsCommand, and expandTheScope repeats the process for each rate derived
 * from this one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace zenraLix.innUtilsV2
{
	/// <summary>
	/// Holds both plain rates and packages in one type, so many fields are filled only on one of
	/// the two load paths. Every query goes through the ConnInnUtils connection inherited from
	/// innUtilBase.
	/// </summary>
	public class Rate : innUtilBase, ICloneable
	{
		private bool isProRated;
		private string rateDisplayName;
		private double amount;
		private double proRateAmount;
		private double perAdAdult;
		private double perAdChild;
		private double proRatePerAdAdult;
		private double proRatePerAdChild;
		private bool allowStayThrough;
		private bool chkdInMonday;
		private bool chkdInTuesday;
		private bool chkdInWednesday;
		private bool chkdInThrusday;
		private bool chkdInFriday;
		private bool chkdInSaturday;
		private bool chkdInSunday;
		private bool lowestRate;
		private DateTime dateUpdate;
		private DataSet dsPropDetails;
		private int rateType;
		private int packageAvailability;
		private DataTable dtRateSeasonAssociation;
		private DataTable dtRateRoomClassAssociation;
		private DataTable dtRateSourceAssociation;
		private Rate basedOnRate;
		private bool chkBaseAmountPercent;
		private bool chkProRatedAmountPercent;
		private bool chkAddedAdultsAmtPercent;
		private bool chkProRatePerAddAdultpercent;
		private bool chkAddedPersonAmtPercent;
		private bool chkProRatePerAddPerson;
		private bool alwaysAvailable;
		private ArrayList packageRates;
		private DataTable dtRateComponents;
		private DataTable dtComponentCalculationMethod;
		private DataTable dtComponentCategory;
		private DataTable dtPackageRates;
		private bool monthlyRate;
		private int derivedFromRateplanID;
		private bool derivedIsPercent;
		private bool isSeasonsAlwaysAvailable;
		private bool isRoomclassAlwaysAvailable;
		private bool isSourceAlwaysAvailable;

		/// <summary>
		/// Starts at DefaultIDMinusOne. An id of -1 or 0 makes the constructor skip all database
		/// loading, which leaves an unsaved rate with these defaults.
		/// </summary>
		private int rateID = innConstants.DefaultIDMinusOne;
		private string rateName = string.Empty;
		private int propertyID = innConstants.DefaultIDMinusOne;
		/// <summary>
		/// Defaults to 1 until a load overwrites it from the "Active" column. The association
		/// queries filter by this value.
		/// </summary>
		private int rateStatusID = 1;

		private int ratePlanID = 1;

		bool isRackRate = Convert.ToBoolean(innConstants.DECIDENOW.YES);
		bool isProRateInterval = Convert.ToBoolean(innConstants.DECIDENOW.CANTSAY);
		bool isRateFloor = Convert.ToBoolean(innConstants.DECIDENOW.NO);

		/// <summary>
		/// All limits start at zero and are overwritten only by fillRateDetails. A package load
		/// leaves them at zero.
		/// </summary>
		int rateInterval = innConstants.ZERO, maxAdults = innConstants.ZERO, maxChildren = innConstants.ZERO, minStay = innConstants.ZERO,
		maxStay = innConstants.ZERO, minAdvanceBooking = innConstants.ZERO, maxAdvanceBooking = innConstants.ZERO;

		string ratePromoCode = string.Empty, rateDescription = string.Empty, ratePolicy = string.Empty;
		int userUpdate = innConstants.ZERO;
		string loginID = string.Empty, ratePlanName = string.Empty;
		int maxpersons = innConstants.ZERO, minAdults = innConstants.ZERO;

		private double baseAmount = innConstants.ZERO;
		private double proRatedAmount = innConstants.ZERO;
		private double addedAdultsAmt = innConstants.ZERO;
		private double proRatePerAddAdult = innConstants.ZERO;
		private double addedPersonAmt = innConstants.ZERO;
		private double proRatePerAddPerson = innConstants.ZERO;

		/// <summary>
		/// Per-instance counter handed out by GetNextComponentID, so component ids are unique only
		/// within one Rate object.
		/// </summary>
		int componentID = innConstants.DEFAULTIDONE;
		int packageID = innConstants.DefaultIDMinusOne;
		string associatedPacakgeRates = string.Empty;
		/// <summary>
		/// Stays -1 unless a caller sets PackageRateID. None of the loaders here assign it.
		/// </summary>
		int packageRateID = -1;
		string packageLogo = string.Empty;
		private double derivedOffsetAmount = innConstants.ZERO;


		public string AssociatedPacakgeRates
		{
			get { return associatedPacakgeRates; }
			set { associatedPacakgeRates = value; }
		}

		public int PackageID
		{
			get { return packageID; }
			set { packageID = value; }
		}

		/// <summary>
		/// Lazy table of the rates linked to a package. The first read creates the empty
		/// nine-column schema, and fillPackageRateTable adds rows to that same instance.
		/// </summary>
		public DataTable DTPackageRates
		{
			get
			{
				// Null only before the first read or after the setter stores null. In either case
				// a fresh empty table is built and kept.
				if (dtPackageRates == null)
				{
					dtPackageRates = createPackageRateTable(dtPackageRates);

					return dtPackageRates;
				}
				else
					return dtPackageRates;
			}
			set { dtPackageRates = value; }
		}

		public DataTable ComponentCalculationMethod
		{
			get
			{
				return dtComponentCalculationMethod;
			}
		}

		public DataTable ComponentCategory
		{
			get
			{
				return dtComponentCategory;
			}
		}

		/// <summary>
		/// Returns the current counter, then increments it. With a start value of N, three calls
		/// yield N, N+1 and N+2. A Clone copies the counter's value at that moment, so the original
		/// and the copy can then hand out the same ids.
		/// </summary>
		public int GetNextComponentID()
		{
			return componentID++;
		}

		/// <summary>
		/// Lazy component table. The first read builds an empty seven-column table through
		/// getRateComponents, and later reads return that same table so added rows persist.
		/// </summary>
		public DataTable RateComponents
		{
			get
			{
				if (dtRateComponents == null)
				{
					dtRateComponents = getRateComponents();

					return dtRateComponents;
				}
				else
					return dtRateComponents;
			}
			set { dtRateComponents = value; }
		}

		public ArrayList PackageRates
		{
			get { return packageRates; }
			set { packageRates = value; }
		}

		public bool IsFromRatePicker
		{
			get { return isFromRatePicker; }
			set { isFromRatePicker = value; }
		}

		public double BaseAmount
		{
			get { return baseAmount; }
			set { baseAmount = value; }
		}

		public double ProRatedAmount
		{
			get { return proRatedAmount; }
			set { proRatedAmount = value; }
		}

		public double AddedAdultsAmt
		{
			get { return addedAdultsAmt; }
			set { addedAdultsAmt = value; }
		}

		public double ProRatePerAddAdult
		{
			get { return proRatePerAddAdult; }
			set { proRatePerAddAdult = value; }
		}

		public double AddedPersonAmt
		{
			get { return addedPersonAmt; }
			set { addedPersonAmt = value; }
		}

		public double ProRatePerAddPerson
		{
			get { return proRatePerAddPerson; }
			set { proRatePerAddPerson = value; }
		}

		public bool ChkBaseAmountPercent
		{
			get { return chkBaseAmountPercent; }
			set { chkBaseAmountPercent = value; }
		}

		public bool ChkProRatedAmountPercent
		{
			get { return chkProRatedAmountPercent; }
			set { chkProRatedAmountPercent = value; }
		}

		public bool ChkAddedAdultsAmtPercent
		{
			get { return chkAddedAdultsAmtPercent; }
			set { chkAddedAdultsAmtPercent = value; }
		}

		public bool ChkProRatePerAddAdultpercent
		{
			get { return chkProRatePerAddAdultpercent; }
			set { chkProRatePerAddAdultpercent = value; }
		}

		public bool ChkAddedPersonAmtPercent
		{
			get { return chkAddedPersonAmtPercent; }
			set { chkAddedPersonAmtPercent = value; }
		}

		public bool ChkProRatePerAddPerson
		{
			get { return chkProRatePerAddPerson; }
			set { chkProRatePerAddPerson = value; }
		}

		public bool AlwaysAvailable
		{
			get { return alwaysAvailable; }
			set { alwaysAvailable = value; }
		}


		public DataTable DTRateSeasonAssociation
		{
			get { return dtRateSeasonAssociation; }
			set { dtRateSeasonAssociation = value; }
		}
		public DataTable DtRateRoomClassAssociation
		{
			get { return dtRateRoomClassAssociation; }
			set { dtRateRoomClassAssociation = value; }
		}

		public DataTable DTRateSourceAssociation
		{
			get { return dtRateSourceAssociation; }
			set { dtRateSourceAssociation = value; }
		}

		/// <summary>
		/// The getter never returns null. With no linked rate it creates and stores a Rate with id
		/// 0, and that constructor skips loading. Its rateID of 0 is what fillRateDetails tests to
		/// decide whether offset columns apply.
		/// </summary>
		public Rate BasedOnRate
		{
			get
			{
				if (basedOnRate == null)
					return basedOnRate = new Rate(ConnInnUtils, innConstants.ZERO);

				else
					return basedOnRate;
			}
			set { basedOnRate = value; }
		}

		public int RateType
		{
			get { return rateType; }
			set { rateType = value; }
		}

		public int PackageAvailability
		{
			get { return packageAvailability; }
			set { packageAvailability = value; }
		}

		/// <summary>
		/// Read-only. It is filled only by getPropertyDetail, which both loaders call after
		/// propertyID is known.
		/// </summary>
		public DataSet PropertyDetails
		{
			get { return dsPropDetails; }
		}

		/// <summary>
		/// Loaded from the maxPersons column. It is separate from MaxPersons, which is computed
		/// from adults plus children.
		/// </summary>
		public int Maximumpersons
		{
			get { return maxpersons; }
			set { maxpersons = value; }
		}

		public string RatePlanName
		{
			get { return ratePlanName; }
			set { ratePlanName = value; }
		}

		public string LoginID
		{
			get { return loginID; }
			set { loginID = value; }
		}

		public DateTime DateUpdate
		{
			get { return dateUpdate; }
			set { dateUpdate = value; }
		}

		public int UserUpdate
		{
			get { return userUpdate; }
			set { userUpdate = value; }
		}

		public string RatePolicy
		{
			get { return ratePolicy; }
			set { ratePolicy = value; }
		}

		public string RateDescription
		{
			get { return rateDescription; }
			set { rateDescription = value; }
		}

		public int RatePlanID
		{
			get { return ratePlanID; }
			set { ratePlanID = value; }
		}

		public int RateStatusID
		{
			get { return rateStatusID; }
			set { rateStatusID = value; }
		}

		public string RatePromoCode
		{
			get { return ratePromoCode; }
			set { ratePromoCode = value; }
		}

		public bool LowestRate
		{
			get { return lowestRate; }
			set { lowestRate = value; }
		}

		public int MaximumAdults
		{
			get { return maxAdults; }
			set { maxAdults = value; }
		}

		public int MinimumAdults
		{
			get { return minAdults; }
			set { minAdults = value; }
		}

		public bool ChkdInSunday
		{
			get { return chkdInSunday; }
			set { chkdInSunday = value; }
		}

		public bool ChkdInSaturday
		{
			get { return chkdInSaturday; }
			set { chkdInSaturday = value; }
		}

		public bool ChkdInFriday
		{
			get { return chkdInFriday; }
			set { chkdInFriday = value; }
		}

		public bool ChkdInThrusday
		{
			get { return chkdInThrusday; }
			set { chkdInThrusday = value; }
		}

		public bool ChkdInWednesday
		{
			get { return chkdInWednesday; }
			set { chkdInWednesday = value; }
		}

		public bool ChkdInTuesday
		{
			get { return chkdInTuesday; }
			set { chkdInTuesday = value; }
		}

		public bool ChkdInMonday
		{
			get { return chkdInMonday; }
			set { chkdInMonday = value; }
		}

		public int RateInterval
		{
			get { return rateInterval; }
			set { rateInterval = value; }
		}

		public int MinimumStay
		{
			get { return minStay; }
			set { minStay = value; }
		}

		public int MaximumStay
		{
			get { return maxStay; }
			set { maxStay = value; }
		}

		public int MinimumAdvanceBooking
		{
			get { return minAdvanceBooking; }
			set { minAdvanceBooking = value; }
		}

		public int MaximumAdvanceBooking
		{
			get { return maxAdvanceBooking; }
			set { maxAdvanceBooking = value; }
		}

		public bool AllowStayThrough
		{
			get { return allowStayThrough; }
			set { allowStayThrough = value; }
		}

		public double ProRatePerAdditionalChild
		{
			get { return proRatePerAdChild; }
			set { proRatePerAdChild = value; }
		}

		public double ProRatePerAdditionalAdult
		{
			get { return proRatePerAdAdult; }
			set { proRatePerAdAdult = value; }
		}

		public double PerAdditionalChild
		{
			get { return perAdChild; }
			set { perAdChild = value; }
		}

		public double PerAdditionalAdult
		{
			get { return perAdAdult; }
			set { perAdAdult = value; }
		}

		public double ProRateAmount
		{
			get { return proRateAmount; }
			set { proRateAmount = value; }
		}

		public bool IsProRated
		{
			get { return isProRated; }
			set { isProRated = value; }
		}

		public double Amount
		{
			get { return amount; }
			set { amount = value; }
		}

		public string RateDisplayName
		{
			get { return rateDisplayName; }
			set { rateDisplayName = value; }
		}

		public string RateName
		{
			get { return rateName; }
			set { rateName = value; }
		}

		public int PropertyID
		{
			get { return propertyID; }
			set { propertyID = value; }
		}

		public int RateID
		{
			get { return rateID; }
			set { rateID = value; }
		}

		public int MaximumChildren
		{
			get { return maxChildren; }
			set { maxChildren = value; }
		}

		public bool IsRackRate
		{
			get { return isRackRate; }
			set { isRackRate = value; }
		}

		public bool IsProRateInterval
		{
			get { return isProRateInterval; }
			set { isProRateInterval = value; }
		}

		public bool IsRateFloor
		{
			get { return isRateFloor; }
			set { isRateFloor = value; }
		}

		public int PackageRateID
		{
			get { return packageRateID; }
			set { packageRateID = value; }
		}

		public bool MonthlyRate
		{
			get { return monthlyRate; }
			set { monthlyRate = value; }
		}

		public double DerivedOffsetAmount
		{
			get { return derivedOffsetAmount; }
			set { derivedOffsetAmount = value; }
		}

		public int DerivedFromRateplanID
		{
			get { return derivedFromRateplanID; }
			set { derivedFromRateplanID = value; }
		}

		public bool DerivedIsPercent
		{
			get { return derivedIsPercent; }
			set { derivedIsPercent = value; }
		}

		public bool IsSeasonsAlwaysAvailable
		{
			get { return isSeasonsAlwaysAvailable; }
			set { isSeasonsAlwaysAvailable = value; }
		}

		public bool IsRoomclassAlwaysAvailable
		{
			get { return isRoomclassAlwaysAvailable; }
			set { isRoomclassAlwaysAvailable = value; }
		}

		public bool IsSourceAlwaysAvailable
		{
			get { return isSourceAlwaysAvailable; }
			set { isSourceAlwaysAvailable = value; }
		}

		/// <summary>
		/// Computed rather than stored. For example, MaximumAdults 2 and MaximumChildren 1 give 3.
		/// </summary>
		public int MaxPersons
		{
			get { return MaximumAdults + MaximumChildren; }
		}

		/// <summary>
		/// Compares adults only against the stored Maximumpersons. For example, 4 adults with
		/// maxPersons 3 gives false, and 3 with 3 gives true.
		/// </summary>
		public bool IsMaxPersonsValid
		{
			get { return MaximumAdults <= Maximumpersons; }
		}

		public string PackageLogo
		{
			get { return packageLogo; }
			set { packageLogo = value; }
		}

		#region class initialization

		/// <summary>
		/// Defaults the rate type to 1, so the rate loads through fillRateDetails.
		/// </summary>
		public Rate(SqlConnection connInnUtils, int pRateID) : this(connInnUtils, pRateID, 1) { }
		/// <summary>
		/// Loads details right away unless the id is -1 or 0. Type 3 takes the package path, and
		/// any other type takes the rate path. The loaded row may then overwrite rateType.
		/// </summary>
		public Rate(SqlConnection connInnUtils, int pRateID, int pRateType)
		{
			ConnInnUtils = connInnUtils;
			rateID = pRateID;
			rateType = pRateType;
			if (rateID != innConstants.DefaultIDMinusOne && rateID != innConstants.ZERO)
			{
				// Only the value 3 selects the package query. Every other type, including the
				// default 1, is read as a plain rate.
				if (rateType != 3)
				{
					fillRateDetails();
				}
				else
				{
					fillPackageDetails();
				}
			}
		}

		/// <summary>
		/// Field initializers run before the constructor body, so this is false during the
		/// constructor's own fillRateDetails call. Setting IsFromRatePicker affects only later
		/// explicit calls.
		/// </summary>
		private bool isFromRatePicker = false;
		/// <summary>
		/// Reads only the first row of the first table. When the query returns nothing, every field
		/// keeps its previous value and no linked rates or associations load.
		/// </summary>
		public void fillRateDetails()
		{
			Log.info("Rates : Started fillRateDetails() method", ConnInnUtils);
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			DataSet dsRateDetails = rateQry.getRateDetails(rateID);
			if (dsRateDetails != null && dsRateDetails.Tables.Count > 0 && dsRateDetails.Tables[0].Rows.Count > 0)
			{
				propertyID = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["propertyID"]));
				rateStatusID = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["Active"]));
				rateName = Convert.ToString(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["rateName"]));
				rateDisplayName = Convert.ToString(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["rateDisplayName"]));
				ratePolicy = Convert.ToString(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["ratePolicy"]));
				rateDescription = Convert.ToString(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["rateDescription"]));
				amount = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["amount"]));
				isProRated = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["isProrated"]));
				proRateAmount = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRateAmount"]));
				perAdAdult = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["perAddAdult"]));
				perAdChild = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["perAddChild"]));
				proRatePerAdAdult = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRatePerAddAdult"]));
				proRatePerAdChild = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRatePerAddChild"]));
				allowStayThrough = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["allowStayThrough"]));
				chkdInMonday = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["checkInMonday"]));
				chkdInTuesday = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["checkInTuesday"]));
				chkdInWednesday = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["checkInWednesday"]));
				chkdInThrusday = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["checkInThursday"]));
				chkdInFriday = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["checkInFriday"]));
				chkdInSaturday = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["checkInSaturday"]));
				chkdInSunday = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["checkInSunday"]));
				minStay = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["minStay"]));
				maxStay = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["maxStay"]));
				minAdvanceBooking = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["minAdvanceBooking"]));
				maxAdvanceBooking = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["maxAdvanceBooking"]));
				alwaysAvailable = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["alwaysAvailable"]));
				maxAdults = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["maxAdults"]));
				maxpersons = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["maxPersons"]));
				ratePromoCode = Convert.ToString(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["ratePromoCode"]));
				lowestRate = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["lowestRate"]));
				isRackRate = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["rackRate"]));
				ratePlanID = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["ratePlanID"]));
				dateUpdate = Convert.ToDateTime(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["dateUpdate"]));
				loginID = Convert.ToString(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["loginID"]));
				rateInterval = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["rateInterval"]));
				// The database type replaces the type passed to the constructor. The loaded object
				// can therefore report a type other than the one that chose this loader.
				rateType = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["rateTypeID"]));

				// This value is used only to build BasedOnRate below and is not kept in a field of
				// its own.
				int basedOnRateID = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["basedOnRateID"]));
				// When set, the existing basedOnRate object is reused instead of being reloaded
				// from the database.
				if (!isFromRatePicker)
				{
					if (basedOnRateID != 0)
					{
						// This constructs and fully loads the base rate, which in turn loads its
						// own base. The whole chain of basedOnRateID links is read recursively
						// until a rate with no base is reached.
						BasedOnRate = new Rate(ConnInnUtils, basedOnRateID);
					}
					else
					{
						// A placeholder with id 0 loads nothing. It is stored so the rateID test
						// below reads 0 and skips the offset columns.
						BasedOnRate = new Rate(ConnInnUtils, innConstants.ZERO);
					}
				}

				// Offset values are read only for a rate built on another rate. For a standalone
				// rate, these six amounts and six percent flags stay at their defaults.
				if (basedOnRate.rateID != innConstants.ZERO)
				{
					baseAmount = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["baseAmount_offset_absolute"]));
					proRatedAmount = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRateAmount_offset_absolute"]));
					chkBaseAmountPercent = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["baseAmount_offset_percent"]));
					chkProRatedAmountPercent = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRateAmount_offset_percent"]));
					addedAdultsAmt = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["perAddAdult_offset_absolute"]));
					proRatePerAddAdult = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRatePerAddAdult_offset_absolute"]));
					chkAddedAdultsAmtPercent = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["perAddAdult_offset_percent"]));
					chkProRatePerAddAdultpercent = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRatePerAddAdult_offset_percent"]));
					// The perAddChild offset columns are stored in the AddedPerson and
					// ProRatePerAddPerson fields, not in the child fields used for the plain
					// amounts.
					addedPersonAmt = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["perAddChild_offset_absolute"]));
					proRatePerAddPerson = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRatePerAddChild_offset_absolute"]));
					chkAddedPersonAmtPercent = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["perAddChild_offset_percent"]));
					chkProRatePerAddPerson = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["proRatePerAddChild_offset_percent"]));
				}

				// Must run after propertyID is assigned above, because the property query uses it.
				getPropertyDetail();

				// These three lookups use rateID and rateStatusID, so they depend on the Active
				// column read earlier. Each keeps only the first table of its result.
				dtRateSeasonAssociation = getSeasonsByRateID().Tables[0];
				dtRateRoomClassAssociation = getRoomClassbyRateID().Tables[0];
				dtRateSourceAssociation = getSourcesbyRateID().Tables[0];

				MonthlyRate = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["MonthlyRate"]));

				DerivedOffsetAmount = Convert.ToDouble(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["derivedOffsetAmount"]));
				DerivedFromRateplanID = Convert.ToInt32(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["derivedFromRateplanID"]));
				DerivedIsPercent = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["derivedIsPercent"]));

				IsSeasonsAlwaysAvailable = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["isSeasonsAlwaysAvailable"]));
				IsRoomclassAlwaysAvailable = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["isRoomclassAlwaysAvailable"]));
				IsSourceAlwaysAvailable = Convert.ToBoolean(Utils.getValueForDataColumn(dsRateDetails.Tables[0].Rows[0]["isSourceAlwaysAvailable"]));
			}
			Log.info("Rates : End fillRateDetails() method", ConnInnUtils);
		}

		/// <summary>
		/// Package loader. It expects the result's first table to hold the package row, the second
		/// the linked rates, and the third the components. Pricing fields such as amount are not
		/// read here.
		/// </summary>
		public void fillPackageDetails()
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);

			DataSet dsPackageDetails = rQry.getPackageDetails(rateID);

			if (dsPackageDetails != null && dsPackageDetails.Tables.Count > 0 && dsPackageDetails.Tables[0].Rows.Count > 0)
			{
				propertyID = Convert.ToInt32(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["propertyID"]));
				rateStatusID = Convert.ToInt32(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["Active"]));
				rateName = Convert.ToString(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["rateName"]));
				rateDisplayName = Convert.ToString(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["rateDisplayName"]));
				ratePolicy = Convert.ToString(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["ratePolicy"]));
				rateDescription = Convert.ToString(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["rateDescription"]));
				dateUpdate = Convert.ToDateTime(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["dateUpdate"]));
				loginID = Convert.ToString(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["loginID"]));
				ratePlanID = Convert.ToInt32(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["ratePlanID"]));
				packageAvailability = Convert.ToInt32(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["packageAvailabilityTypeID"]));
				PackageLogo = Convert.ToString(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["packageLogo"]));
				alwaysAvailable = Convert.ToBoolean(Utils.getValueForDataColumn(dsPackageDetails.Tables[0].Rows[0]["alwaysAvailable"]));

				// Rates are filled before components. Both are filled before getPropertyDetail,
				// which only needs propertyID from the row above.
				fillPackageRates(dsPackageDetails.Tables[1]);
				fillRateComponentTable(dsPackageDetails.Tables[2]);

				getPropertyDetail();
			}
		}

		/// <summary>
		/// Each row's basedOnRateID is loaded as a full rate through the two-argument constructor,
		/// including that rate's own base chain. The list is created only when there is at least
		/// one row, so an empty table leaves PackageRates null.
		/// </summary>
		private void fillPackageRates(DataTable dtRates)
		{
			Rate objRate;
			foreach (DataRow dr in dtRates.Rows)
			{
				objRate = new Rate(ConnInnUtils, Convert.ToInt32(dr["basedOnRateID"]));
				if (packageRates == null)
				{
					packageRates = new ArrayList();
				}
				packageRates.Add(objRate);
			}
			// Builds the display rows for every rate now in PackageRates.
			fillPackageRateTable();
		}

		/// <summary>
		/// Copies each database component into RateComponents, creating that table on first access.
		/// The component id comes from this object's counter, not from the database. The ledger
		/// account id becomes categoryID, and every loaded row gets status 0.
		/// </summary>
		private void fillRateComponentTable(DataTable dtComponents)
		{
			DataRow drComponent;
			foreach (DataRow dr in dtComponents.Rows)
			{
				drComponent = RateComponents.NewRow();
				drComponent["PackageID"] = Convert.ToInt32(dr["packageID"]);
				drComponent["componentID"] = GetNextComponentID();
				drComponent["categoryID"] = Convert.ToInt32(dr["ledgerAccountID"]);
				drComponent["description"] = Convert.ToString(dr["ledgerAccountDescription"]);
				drComponent["calculationMethodID"] = Convert.ToInt32(dr["calculationMethodID"]);
				drComponent["amount"] = Convert.ToDouble(dr["amount"]);
				drComponent["componentStatus"] = 0;
				RateComponents.Rows.Add(drComponent);
			}
		}

		/// <summary>
		/// Filtered by both the current rateID and rateStatusID. The same holds for the room-class
		/// and source lookups below.
		/// </summary>
		public DataSet getSeasonsByRateID()
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getSeasonsByRateID(rateID, rateStatusID);
		}

		public DataSet getRoomClassbyRateID()
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getRoomClassbyRateID(rateID, rateStatusID);
		}
		public DataSet getSourcesbyRateID()
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getSourcesbyRateID(rateID, rateStatusID);
		}

		/// <summary>
		/// These insert and delete wrappers run on the caller's SqlCommand, so they take part in
		/// whatever work that command carries.
		/// </summary>
		public void insertRateIDRoomclasses(int pRateId, int pRoomClassId, int pRateStatus, SqlCommand commandObj)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			rateQry.insertRateIDRoomclasses(pRateId, pRoomClassId, pRateStatus, commandObj);
		}
		public void deleteRateIDRoomclasses(int pRateId, SqlCommand commandObj)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			rateQry.deleteRateIDRoomclasses(pRateId, commandObj);

		}
		public void deleteRateIDSeasons(int pRateId, SqlCommand commandObj)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			rateQry.deleteRateIDSeasons(pRateId, commandObj);
		}
		public void insertRateIDSeasons(int pRateId, int pSeasonId, int pRateStatus, SqlCommand commandObj)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			rateQry.insertRateIDSeasons(pRateId, pSeasonId, pRateStatus, commandObj);
		}

		/// <summary>
		/// Replaces the PropertyDetails data set using the current propertyID. With the default -1,
		/// the query runs with -1.
		/// </summary>
		public void getPropertyDetail()
		{
			ReservationQueries rQry = new ReservationQueries(ConnInnUtils);
			dsPropDetails = rQry.getPropertyDetails(propertyID);
		}

		public DataTable getRateTypes()
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);
			return rQry.getRateTypes();
		}

		public DataTable getPackageAvailabilityTypes()
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);
			return rQry.getPackageAvailabilityTypes();
		}

		public DataTable getYearList(int pPropertyID)
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);

			return rQry.getYearList(pPropertyID);
		}

		public DataTable getRatesList(int pPropertyID, int pRoomClassID, int pSeasonID, int pStatusID, int pRateType, int pYear, int ratePlan, string promoCode)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);

			return rateQry.getRatesList(pPropertyID, pRoomClassID, pSeasonID, pStatusID, pRateType, pYear, ratePlan, promoCode);
		}

		public DataTable getSeasonsByProperty(int pPropertyID)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);

			return rateQry.getSeasonsByProperty(pPropertyID);
		}

		public DataTable getRoomClassByProperty(int pPropertyID)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getRoomClassByProperty(pPropertyID);
		}

		public DataTable getRatePlanList(int clientID)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getRatePlanList(clientID);
		}

		/// <summary>
		/// Saves the rate fields, then rewrites all three association sets. Each set is deleted and
		/// reinserted with status 1 from the rows in the matching table. A null or empty table
		/// leaves that set empty. A return of -1 skips every association step and leaves rateID
		/// unchanged.
		/// </summary>
		public void saveRate(SqlCommand commandObj)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);

			int retVal = rateQry.saveRate(this, commandObj);

			if (retVal != -1)
			{
				// The returned id replaces rateID here so that the association rows and the later
				// CreateScope and expandTheScope calls use the saved id.
				rateID = retVal;
				rateQry.deleteRateIDSeasons(retVal, commandObj);
				// Rows must carry a "seasonid" column. The room-class and source tables likewise
				// need "roomClassId" and "sourceID".
				if (DTRateSeasonAssociation != null && DTRateSeasonAssociation.Rows.Count > 0)
					foreach (DataRow dr in DTRateSeasonAssociation.Rows)
						rateQry.insertRateIDSeasons(retVal, Convert.ToInt32(dr["seasonid"]), 1, commandObj);

				rateQry.deleteRateIDRoomclasses(retVal, commandObj);
				if (DtRateRoomClassAssociation != null && DtRateRoomClassAssociation.Rows.Count > 0)
					foreach (DataRow dr in DtRateRoomClassAssociation.Rows)
						rateQry.insertRateIDRoomclasses(retVal, Convert.ToInt32(dr["roomClassId"]), 1, commandObj);

				rateQry.deleteRateIDSources(retVal, commandObj);
				if (DTRateSourceAssociation != null && DTRateSourceAssociation.Rows.Count > 0)
					foreach (DataRow dr in DTRateSourceAssociation.Rows)
						rateQry.insertRateIDSources(retVal, Convert.ToInt32(dr["sourceID"]), 1, commandObj);
			}
		}

		/// <summary>
		/// Saves the package and inserts one component row per entry. It reads the dtRateComponents
		/// field directly rather than RateComponents, so the component table must already have been
		/// created before this call.
		/// </summary>
		public void savePackage(SqlCommand commandObj)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);

			int retVal = rateQry.savePackage(this, commandObj);
			if (retVal != -1)
			{
				rateID = retVal;
				// For a package, the same returned id is used as both rateID and packageID.
				packageID = retVal;
				foreach (DataRow dr in dtRateComponents.Rows)
				{
					rateQry.insertRateComponent(retVal, dr, commandObj);
				}
			}
		}

		/// <summary>
		/// Loads ledger accounts for the client and the current PropertyID, then drops those with
		/// ledgerAccountTypeID 3, 9 or 10.
		/// </summary>
		public void getComponentCategories(int clientID)
		{
			TaxCalculation tQry = new TaxCalculation(ConnInnUtils);
			dtComponentCategory = tQry.getLedgerAccountsTaxItem(clientID, PropertyID, 0).Tables[0];
			// Select returns a separate array, so removing rows from the table inside this loop
			// does not disturb the enumeration.
			foreach (DataRow dr in dtComponentCategory.Select("ledgerAccountTypeID=3 OR ledgerAccountTypeID=9 OR ledgerAccountTypeID=10"))
			{
				dtComponentCategory.Rows.Remove(dr);
			}
		}

		public void getCalculationMethods()
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);
			dtComponentCalculationMethod = rQry.getCalculationMethods();
		}

		/// <summary>
		/// Despite its name, this returns a new empty component schema and does not query the
		/// database. The RateComponents getter relies on it.
		/// </summary>
		public DataTable getRateComponents()
		{
			return createComponentTable(dtRateComponents);
		}

		/// <summary>
		/// Adds a row with only componentID and status 3 filled. Every other column stays DBNull
		/// until the caller sets it.
		/// </summary>
		public void createNewComponent(DataTable dtComponents)
		{
			DataRow drRow = dtComponents.NewRow();
			drRow["componentID"] = GetNextComponentID();
			drRow["componentStatus"] = 3;
			dtComponents.Rows.Add(drRow);
		}

		/// <summary>
		/// The argument is overwritten at once, so whatever table is passed in is ignored and never
		/// modified.
		/// </summary>
		private DataTable createComponentTable(DataTable dtComponents)
		{
			dtComponents = new DataTable();
			dtComponents.Columns.Add(new DataColumn("PackageID", System.Type.GetType("System.Int32")));
			dtComponents.Columns.Add(new DataColumn("componentID", System.Type.GetType("System.Int32")));
			dtComponents.Columns.Add(new DataColumn("categoryID", System.Type.GetType("System.Int32")));
			dtComponents.Columns.Add(new DataColumn("description", System.Type.GetType("System.String")));
			dtComponents.Columns.Add(new DataColumn("calculationMethodID", System.Type.GetType("System.Int32")));
			dtComponents.Columns.Add(new DataColumn("amount", System.Type.GetType("System.Double")));
			dtComponents.Columns.Add(new DataColumn("componentStatus", System.Type.GetType("System.Int32")));
			return dtComponents;
		}

		/// <summary>
		/// As with createComponentTable, the passed table is ignored and a fresh one is returned.
		/// </summary>
		private DataTable createPackageRateTable(DataTable pDtPackageRates)
		{
			pDtPackageRates = new DataTable();
			pDtPackageRates.Columns.Add(new DataColumn("RateID", System.Type.GetType("System.Int32")));
			pDtPackageRates.Columns.Add(new DataColumn("RateName", System.Type.GetType("System.String")));
			pDtPackageRates.Columns.Add(new DataColumn("amount", System.Type.GetType("System.Double")));
			pDtPackageRates.Columns.Add(new DataColumn("rateInterval", System.Type.GetType("System.Int32")));
			pDtPackageRates.Columns.Add(new DataColumn("maxAdults", System.Type.GetType("System.Int32")));
			pDtPackageRates.Columns.Add(new DataColumn("maxPersons", System.Type.GetType("System.Int32")));
			pDtPackageRates.Columns.Add(new DataColumn("statusName", System.Type.GetType("System.String")));
			pDtPackageRates.Columns.Add(new DataColumn("ratePlanName", System.Type.GetType("System.String")));
			pDtPackageRates.Columns.Add(new DataColumn("rateTypeID", System.Type.GetType("System.Int32")));
			return pDtPackageRates;
		}

		/// <summary>
		/// Appends one row per rate in PackageRates to the DTPackageRates instance. Existing rows
		/// are kept, so a second call adds each rate again. statusName holds the status id as text.
		/// </summary>
		public void fillPackageRateTable()
		{
			if (packageRates != null)
			{
				DataRow drPackageRate;
				foreach (Rate objRate in packageRates)
				{
					drPackageRate = DTPackageRates.NewRow();
					drPackageRate["RateID"] = objRate.RateID;
					drPackageRate["RateName"] = objRate.RateName;
					drPackageRate["amount"] = objRate.Amount;
					drPackageRate["rateInterval"] = objRate.RateInterval;
					drPackageRate["maxAdults"] = objRate.MaximumAdults;
					drPackageRate["maxPersons"] = objRate.Maximumpersons;
					drPackageRate["statusName"] = objRate.RateStatusID.ToString();
					drPackageRate["ratePlanName"] = objRate.RatePlanName;
					drPackageRate["rateTypeID"] = objRate.RateType;
					DTPackageRates.Rows.Add(drPackageRate);
				}
			}
		}


		public DataSet getRatesListRPT(int pPropertyID, int pRoomClassID, int pSeasonID, int pStatusID, int pRateType, int pYear, int pRateplanID, int pClientID, string promoCode)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);

			return rateQry.getRatesListRPT(pPropertyID, pRoomClassID, pSeasonID, pStatusID, pRateType, pYear, pRateplanID, pClientID, promoCode);
		}

		public DataTable getInventoryPackages(int pAdults, int pPersons, DateTime pStartDate, DateTime pEndDate, int pSourceID, int pTownID, int pClientID, int pPropertyID, int pRoomClassID,
			int pRoomID, DateTime pFolioItemDate, int pRatePlanID, string pRatePromoCode)
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);
			return rQry.getInventoryPackages(pAdults, pPersons, pStartDate, pEndDate, pSourceID, pTownID, pClientID, pPropertyID, pRoomClassID, pRoomID, pFolioItemDate, pRatePlanID, pRatePromoCode);
		}

		public DataSet getPackagesListDetails(int pAdults, int pPersons, DateTime pStartDate, DateTime pEndDate, int pSourceID, int pTownID, int pClientID, int pPropertyID, int pRoomClassID, int pRoomID, DateTime pFolioItemDate, int pRatePlanID, string pRatePromoCode)
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);
			return rQry.getPackagesListDetails(pAdults, pPersons, pStartDate, pEndDate, pSourceID, pTownID, pClientID, pPropertyID, pRoomClassID, pRoomID, pFolioItemDate, pRatePlanID, pRatePromoCode);
		}

		public void deletePackage(int pPackageID)
		{
			RateQueries rQry = new RateQueries(ConnInnUtils);
			rQry.deletePackage(pPackageID);
		}

		public DataSet getPackageDetailReport(int pPackageID, int pPropertyID, int pRoomClassID, int pSeasonID, int pStatusID, int pRateType, int pYear, int pRatePlanID, int pClientID, string promoCode)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getPackageDetailReport(pPackageID, pPropertyID, pRoomClassID, pSeasonID, pStatusID, pRateType, pYear, pRatePlanID, pClientID, promoCode);
		}

		public DataSet getrptRateDetails(int pRateID, int pPropertyID, int pRoomClassID, int pSeasonID, int pStatusID, int pRateType, int pYear, int pRatePlanID, int pClientID, string promoCode)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getrptRateDetails(pRateID, pPropertyID, pRoomClassID, pSeasonID, pStatusID, pRateType, pYear, pRatePlanID, pClientID, promoCode);
		}

		public DataSet getDerivedRates(int pRateID)
		{
			RateQueries rateQry = new RateQueries(ConnInnUtils);
			return rateQry.getDerivedRates(pRateID);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// The copy is shallow. The DataTables, the PackageRates list and BasedOnRate are shared
		/// between the original and the clone, while value fields such as ids, amounts and the
		/// component counter are copied.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}


		/// <summary>
		/// Queues availability updates for the saved rate's date ranges inside one transaction,
		/// then repeats the work for rates derived from this one, each in its own transaction. A
		/// failure inside rolls back this rate's queued rows and goes back to the caller, and the
		/// derived rates are not processed.
		/// </summary>
		public void CreateScope(string propertyID, string strSourceID, string roomClassID, int rateIDBeforeSave, string oldPromoCode, int oldRateplanID, DataTable dtSelectedSeasons, DataTable dtDeletedSeasons, string url)
		{
			// A separate innUtilBase performs the queueing. Every call receives this instance's
			// innUtilsCommand, so the rows are written inside the work opened by startInnTran
			// below.
			innUtilBase inUt = new innUtilBase();
			Log.info("Rates : Started CreateScope() method. SourceID:" + strSourceID + " rateIDBeforeSave: " + rateIDBeforeSave.ToString() + " oldRateplanID:" + oldRateplanID.ToString(), ConnInnUtils);
			// Must be paired with the endInnTran or rollBackInnTrans further down. Every exit path
			// through the try reaches one of them.
			startInnTran();

			try
			{
				//Availability Updates
				if (dtSelectedSeasons != null)
				{
					dtSelectedSeasons = getUniqueDateRange(dtSelectedSeasons); //------------------Remove Duplicates
					foreach (DataRow dr in dtSelectedSeasons.Rows)
					{
						// The -1 before-save id marks a rate that did not exist yet. Only one type
						// 2 row is queued, with the current code and plan, and the old/new
						// comparison is skipped. This overload queues no type 3 row on this path.
						if (rateIDBeforeSave == -1)
						{
							inUt.createSendAvailabilityTable(2.ToString(), strSourceID, propertyID, roomClassID, dr["dateStart"].ToString(), dr["dateEnd"].ToString(), RatePromoCode, url + "-ID=" + RatePlanID.ToString(), RatePlanID, innUtilsCommand);
						}
						else
						{
							// An existing rate goes through the old/new comparison so that rows
							// are queued for both the previous and the current code and plan.
							createSendAvailabilityRow(strSourceID, propertyID, roomClassID, oldPromoCode, RatePromoCode.Trim().ToUpper(), oldRateplanID, RatePlanID, dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url, innUtilsCommand);
						}
					}

					//Derived Rates Availability
					DataTable dtDrivedRates = inUt.getDerivedRatesRatePlanList(oldRateplanID, Convert.ToInt32(propertyID), innUtilsCommand);
					// The derived plans are looked up by the old plan id. The loop walks the
					// deduplicated ranges produced above.
					if (dtDrivedRates != null && dtDrivedRates.Rows.Count > 0)
					{
						foreach (DataRow dr in dtSelectedSeasons.Rows)
						{
							// With several derived plans, the promo code is blank and both plan
							// ids are -1. With exactly one, that plan's own code and id are passed
							// as both old and new. When the code has no surrounding spaces, both
							// cases reach the final branch of createSendAvailabilityRow.
							if (dtDrivedRates.Rows.Count > 1)
							{
								createSendAvailabilityRow(strSourceID, propertyID, roomClassID, Convert.ToString("").ToUpper(), Convert.ToString("").ToUpper(), Convert.ToInt32(-1), Convert.ToInt32(-1), dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url, innUtilsCommand);
							}
							else
							{
								createSendAvailabilityRow(strSourceID, propertyID, roomClassID, Convert.ToString(dtDrivedRates.Rows[0]["ratePromoCode"].ToString()).ToUpper(), Convert.ToString(dtDrivedRates.Rows[0]["ratePromoCode"].ToString()).ToUpper(), Convert.ToInt32(dtDrivedRates.Rows[0]["ratePlanID"].ToString()), Convert.ToInt32(dtDrivedRates.Rows[0]["ratePlanID"].ToString()), dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url, innUtilsCommand);
							}
						}
					}

				}
				else
				{
					// Without selected seasons, one range runs from today to today plus
					// Utils.SendAvailabilityDays. For example, a setting of 30 covers the next 30
					// days. Both dates are passed as DateTime.ToString text in the current
					// culture.
					createSendAvailabilityRow(strSourceID, propertyID, roomClassID, oldPromoCode, RatePromoCode.Trim().ToUpper(), oldRateplanID, RatePlanID, System.DateTime.Today.ToString(), System.DateTime.Today.AddDays(Utils.SendAvailabilityDays).ToString(), url, innUtilsCommand);
				}

				//if a rate property season have dateranges were deleted from masterRatePropertySeason
				if (dtDeletedSeasons != null)
				{
					dtDeletedSeasons = getUniqueDateRange(dtDeletedSeasons);	//------------------Remove Duplicates
					foreach (DataRow dr in dtDeletedSeasons.Rows)
					{
						// Removed ranges get the same old/new treatment as the selected ones, so
						// availability is queued for dates the rate no longer covers.
						createSendAvailabilityRow(strSourceID, propertyID, roomClassID, oldPromoCode, RatePromoCode.Trim().ToUpper(), oldRateplanID, RatePlanID, dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url, innUtilsCommand);
					}
				}
				// The commit happens before expandTheScope runs. If a derived rate fails
				// afterwards, this rate's queued rows stay committed.
				endInnTran();
			}
			catch (Exception exe)
			{
				// The bare rethrow keeps the original stack trace for the caller after the
				// rollback.
				rollBackInnTrans();
				throw;
			}
			Log.info("Rates : Ended CreateScope() method", ConnInnUtils);
			// This overload has no rateID parameter, so this is the field, already updated by
			// saveRate when saving succeeded.
			expandTheScope(propertyID, strSourceID, rateIDBeforeSave, url, rateID, ConnInnUtils);
		}

		/// <summary>
		/// newPromoCode is expected already trimmed and uppercased, as every caller here passes.
		/// Only oldPromoCode is normalized in the comparisons. With old code SUMMER on plan 5 and
		/// new code WINTER on plan 7, four type 2 rows are queued for (SUMMER,5), (WINTER,5),
		/// (SUMMER,7) and (WINTER,7). The url gets "-ID=" plus the plan id of each row.
		/// </summary>
		public void createSendAvailabilityRow(string sourceID, string propertyID, string roomClassID, string oldPromoCode,
			string newPromoCode, int oldRateplanID, int newRatePlanID, string dateStart, string dateEnd, string url, SqlCommand pInnCenterCommand)
		{
			innUtilBase inUt = new innUtilBase();

			// Because the comparison trims only the old code, a new code with surrounding spaces
			// never equals it, and such input always lands in one of the first two branches.
			if (oldPromoCode.Trim().ToUpper() != newPromoCode && oldRateplanID != newRatePlanID)			 //------Rate existin one edit & rateplan & promocode or rateid changed
			{
				//debit old promocode and oldrateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, oldPromoCode, url + "-ID=" + oldRateplanID.ToString(), oldRateplanID, pInnCenterCommand);
				//debit new promocode and oldrateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + oldRateplanID.ToString(), oldRateplanID, pInnCenterCommand);
				//credit old promocode and new rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, oldPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, pInnCenterCommand);
				//credit new promocode and new rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, pInnCenterCommand);

			}
			else if (oldPromoCode.Trim().ToUpper() != newPromoCode && oldRateplanID == newRatePlanID)		//------Rate new one & promocode  & urlupated
			{
				//debit old promocode and rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, oldPromoCode, url + "-ID=" +newRatePlanID.ToString(),newRatePlanID, pInnCenterCommand);
				//credit new promocode and rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, pInnCenterCommand);
			}
			else if (oldPromoCode.Trim().ToUpper() == newPromoCode && oldRateplanID != newRatePlanID)  //----rate exisinting & rateplan & promocode & roomclass not edited but rateplanid  updated
			{
				//debit promo code and old rate plan id
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + oldRateplanID.ToString(), oldRateplanID, pInnCenterCommand);
				//credit promo code and new rate plan id
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, pInnCenterCommand);
			}
			else
			{
				//credit new promocode and rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, pInnCenterCommand);
			}
			// Every branch is followed by this single type 3 row for the new code and new plan.
			// For example, SUMMER/5 to WINTER/7 queues five rows in total, and an unchanged rate
			// queues two.
			inUt.createSendAvailabilityTable(3.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, pInnCenterCommand);
		}

		/// <summary>
		/// Same flow as the shorter overload, but it forwards roomClassIDDetail, delRoomClassID,
		/// rateID and recStatus to the longer createSendAvailabilityTable overload together with an
		/// extra 0. The rateID parameter hides the field inside this method.
		/// </summary>
		public void CreateScope(string propertyID, string strSourceID, string roomClassID, int rateIDBeforeSave, string oldPromoCode, int oldRateplanID,
			DataTable dtSelectedSeasons, DataTable dtDeletedSeasons, string url, string roomClassIDDetail, string delRoomClassID, int rateID, int recStatus)
		{
			innUtilBase inUt = new innUtilBase();
			Log.info("Rates : Started CreateScope() method. SourceID:" + strSourceID + " rateIDBeforeSave: " + rateIDBeforeSave.ToString() + " oldRateplanID:" + oldRateplanID.ToString(), ConnInnUtils);
			startInnTran();

			try
			{
				//Availability Updates
				if (dtSelectedSeasons != null)
				{
					dtSelectedSeasons = getUniqueDateRange(dtSelectedSeasons); //------------------Remove Duplicates
					foreach (DataRow dr in dtSelectedSeasons.Rows)
					{
						// Unlike the shorter overload, a new rate here queues both a type 2 and a
						// type 3 row for each range.
						if (rateIDBeforeSave == -1)
						{
							inUt.createSendAvailabilityTable(2.ToString(), strSourceID, propertyID, roomClassID, dr["dateStart"].ToString(), dr["dateEnd"].ToString(), RatePromoCode, url + "-ID=" + RatePlanID.ToString(), RatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, innUtilsCommand);
							inUt.createSendAvailabilityTable(3.ToString(), strSourceID, propertyID, roomClassID, dr["dateStart"].ToString(), dr["dateEnd"].ToString(), RatePromoCode, url + "-ID=" + RatePlanID.ToString(), RatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, innUtilsCommand);
						}
						else
						{
							createSendAvailabilityRow(strSourceID, propertyID, roomClassID, oldPromoCode, RatePromoCode.Trim().ToUpper(), oldRateplanID, RatePlanID, dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url,roomClassIDDetail,delRoomClassID,rateID,recStatus, innUtilsCommand);
						}
					}

					//Derived Rates Availability
					DataTable dtDrivedRates = inUt.getDerivedRatesRatePlanList(oldRateplanID, Convert.ToInt32(propertyID), innUtilsCommand);
					if (dtDrivedRates != null && dtDrivedRates.Rows.Count > 0)
					{
						foreach (DataRow dr in dtSelectedSeasons.Rows)
						{
							if (dtDrivedRates.Rows.Count > 1)
							{
								// The derived-plan rows use the shorter createSendAvailabilityRow
								// overload, so the room-class detail, deleted room class, rateID
								// and recStatus values are not passed for them.
								createSendAvailabilityRow(strSourceID, propertyID, roomClassID, Convert.ToString("").ToUpper(), Convert.ToString("").ToUpper(), Convert.ToInt32(-1), Convert.ToInt32(-1), dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url, innUtilsCommand);
							}
							else
							{
								createSendAvailabilityRow(strSourceID, propertyID, roomClassID, Convert.ToString(dtDrivedRates.Rows[0]["ratePromoCode"].ToString()).ToUpper(), Convert.ToString(dtDrivedRates.Rows[0]["ratePromoCode"].ToString()).ToUpper(), Convert.ToInt32(dtDrivedRates.Rows[0]["ratePlanID"].ToString()), Convert.ToInt32(dtDrivedRates.Rows[0]["ratePlanID"].ToString()), dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url, innUtilsCommand);
							}
						}
					}

				}
				else
				{
					createSendAvailabilityRow(strSourceID, propertyID, roomClassID, oldPromoCode, RatePromoCode.Trim().ToUpper(), oldRateplanID, RatePlanID, System.DateTime.Today.ToString(), System.DateTime.Today.AddDays(Utils.SendAvailabilityDays).ToString(), url, roomClassIDDetail, delRoomClassID, rateID, recStatus, innUtilsCommand);
				}

				//if a rate property season have dateranges were deleted from masterRatePropertySeason
				if (dtDeletedSeasons != null)
				{
					dtDeletedSeasons = getUniqueDateRange(dtDeletedSeasons);	//------------------Remove Duplicates
					foreach (DataRow dr in dtDeletedSeasons.Rows)
					{
						createSendAvailabilityRow(strSourceID, propertyID, roomClassID, oldPromoCode, RatePromoCode.Trim().ToUpper(), oldRateplanID, RatePlanID, dr["dateStart"].ToString(), dr["dateEnd"].ToString(), url, roomClassIDDetail, delRoomClassID, rateID, recStatus, innUtilsCommand);
					}
				}
				endInnTran();
			}
			catch (Exception exe)
			{
				rollBackInnTrans();
				throw;
			}
			Log.info("Rates : Ended CreateScope() method", ConnInnUtils);
			// this.rateID is named explicitly because the rateID parameter hides the field. The
			// derived-rate walk follows the saved rate, while the parameter only labels the queued
			// rows.
			expandTheScope(propertyID, strSourceID, rateIDBeforeSave, url, this.rateID, ConnInnUtils);
		}



		/// <summary>
		/// The branches mirror the shorter overload, with the extra values passed to every type 2
		/// row. For example, an unchanged code and plan queue one type 2 row here plus the type 3
		/// row below.
		/// </summary>
		public void createSendAvailabilityRow(string sourceID, string propertyID, string roomClassID, string oldPromoCode,
			string newPromoCode, int oldRateplanID, int newRatePlanID, string dateStart, string dateEnd, string url, string roomClassIDDetail, string delRoomClassID, int rateID, int recStatus, SqlCommand pInnCenterCommand)
		{
			innUtilBase inUt = new innUtilBase();

			if (oldPromoCode.Trim().ToUpper() != newPromoCode && oldRateplanID != newRatePlanID)			 //------Rate existin one edit & rateplan & promocode or rateid changed
			{
				//debit old promocode and oldrateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, oldPromoCode, url + "-ID=" + oldRateplanID.ToString(), oldRateplanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
				//debit new promocode and oldrateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + oldRateplanID.ToString(), oldRateplanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
				//credit old promocode and new rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, oldPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
				//credit new promocode and new rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);

			}
			else if (oldPromoCode.Trim().ToUpper() != newPromoCode && oldRateplanID == newRatePlanID)		//------Rate new one & promocode  & urlupated
			{
				//debit old promocode and rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, oldPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
				//credit new promocode and rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
			}
			else if (oldPromoCode.Trim().ToUpper() == newPromoCode && oldRateplanID != newRatePlanID)  //----rate exisinting & rateplan & promocode & roomclass not edited but rateplanid  updated
			{
				//debit promo code and old rate plan id
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + oldRateplanID.ToString(), oldRateplanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
				//credit promo code and new rate plan id
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
			}
			else
			{
				//credit new promocode and rateplanid
				inUt.createSendAvailabilityTable(2.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, 0, roomClassIDDetail, delRoomClassID, rateID, recStatus, pInnCenterCommand);
			}

			// The closing type 3 row uses the shorter createSendAvailabilityTable overload, so it
			// does not carry roomClassIDDetail, delRoomClassID, rateID or recStatus.
			inUt.createSendAvailabilityTable(3.ToString(), sourceID, propertyID, roomClassID, dateStart, dateEnd, newPromoCode, url + "-ID=" + newRatePlanID.ToString(), newRatePlanID, pInnCenterCommand);
		}

		/// <summary>
		/// Loads every rate derived from the given id and runs the shorter CreateScope on each one.
		/// It passes roomClassID "-1", the derived rate's own code and plan as both old and new,
		/// and its loaded season associations, with no deleted seasons. Each of those calls ends in
		/// its own expandTheScope, so the walk continues down the whole derivation tree.
		/// </summary>
		public void expandTheScope(string propertyID, string sourceID, int rateIDBeforeSav, string url, int rateID, SqlConnection pConnInnUtils)
		{
			// The derived-rate query runs before the start message is logged and outside the try
			// block.
			DataSet dsDerivedRates = getDerivedRates(rateID);
			Rate objDerivedRate = null;

			Log.info("Rates : Started expandTheScope() method. sourceID:" + sourceID + " rateIDBeforeSav:" + rateIDBeforeSav.ToString() + " rateID:" + rateID.ToString(), ConnInnUtils);
			try
			{
				if (dsDerivedRates != null && dsDerivedRates.Tables.Count > 0 && dsDerivedRates.Tables[0].Rows.Count > 0)
				{
					foreach (DataRow dr in dsDerivedRates.Tables[0].Rows)
					{
						// Each derived rate is fully loaded through the two-argument constructor
						// on the supplied connection. This gives its season table, promo code and
						// plan id from the database rather than from this object.
						objDerivedRate = new Rate(pConnInnUtils, Convert.ToInt32(dr["rateID"].ToString()));
						// rateIDBeforeSav passes through unchanged. When the parent was new (-1),
						// every derived rate also takes the single-row path, and otherwise it goes
						// through createSendAvailabilityRow with equal old and new values.
						objDerivedRate.CreateScope(propertyID, sourceID, "-1", rateIDBeforeSav, objDerivedRate.RatePromoCode, objDerivedRate.RatePlanID, objDerivedRate.DTRateSeasonAssociation, null, url);
					}
				}
			}
			catch (Exception exe) { throw exe; }
			// Reached only when every derived rate finished without an exception.
			Log.info("Rates : Ended expandTheScope() method", ConnInnUtils);
		}

		#endregion
	}
}
