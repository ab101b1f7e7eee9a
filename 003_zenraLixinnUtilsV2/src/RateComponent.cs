/*
 * Holds one rate component's pricing inputs and turns them into a charge. Each field is exposed
 * through a plain get/set property, so callers fill in Amount, CalculationMethodID and the guest,
 * room and stay counts, then call calculateAmount. That method picks a formula by
 * CalculationMethodID, multiplies Amount by the matching count and stores the result in
 * CalculatedAmount, which callers read afterwards. Nothing is recomputed automatically, so
 * changing an input after the call leaves CalculatedAmount stale until calculateAmount runs again.
 */
using System.Data.SqlClient;

using zenraLix.innUtilsV2;
using Microsoft.ApplicationBlocks.Data;

namespace zenraLix.innUtilsV2
{
    public class RateComponent : innUtilBase
    {
        int componentID;
        int catagoryID;
        string catagoryName;
        string componentDescription;
        int calculationMethodID;
        double amount;
        int componentStatus;
        int packageID;
        int roomID;
        bool isTaxable;

        /// <summary>
        /// Guest, stay and calculated-amount fields start at innConstants.DEFAULTIDZERO and
        /// noOfRooms at innConstants.DEFAULTIDONE, so calculateAmount uses these starting values
        /// for any count a caller never sets.
        /// </summary>
        int quantity = innConstants.DEFAULTIDZERO;
        int adults = innConstants.DEFAULTIDZERO;
        int childern = innConstants.DEFAULTIDZERO;
        int lengthOfStay = innConstants.DEFAULTIDZERO;
        double calculatedAmount = innConstants.DEFAULTIDZERO;
        int noOfRooms = innConstants.DEFAULTIDONE;
        string calculationMethodName = string.Empty;
        string roomNo = string.Empty;
        string packageDisplayName = string.Empty;
        int packageTypes = 10;
        int ledgerAccountTypeID= innConstants.DEFAULTIDZERO;
        public int PackageTypes
        {
            get { return packageTypes; }
            set { packageTypes = value; }
        }
        public string PackageDisplayName { get => packageDisplayName; set => packageDisplayName = value; }
        public bool IsTaxable { get => isTaxable; set => isTaxable = value; }
        public string RoomNo
        {
            get { return roomNo; }
            set { roomNo = value; }
        }
        public int RoomID
        {
            get { return roomID; }
            set { roomID = value; }
        }
        public int PackageID
        {
            get { return packageID; }
            set { packageID = value; }
        }
        public string CalculationMethodName
        {
            get { return calculationMethodName; }
            set { calculationMethodName = value; }
        }
        public int NoOfRooms
        {
            get { return noOfRooms; }
            set { noOfRooms = value; }
        }
        public double CalculatedAmount
        {
            get { return calculatedAmount; }
            set { calculatedAmount = value; }
        }
        public int LengthOfStay
        {
            get { return lengthOfStay; }
            set { lengthOfStay = value; }
        }
        public int Childern
        {
            get { return childern; }
            set { childern = value; }
        }
        public int Adults
        {
            get { return adults; }
            set { adults = value; }
        }
        public int Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }
        
        public int ComponentStatus
        {
            get { return componentStatus; }
            set { componentStatus = value; }
        }
        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }
        public int CalculationMethodID
        {
            get { return calculationMethodID; }
            set { calculationMethodID = value; }
        }
        public string ComponentDescription
        {
            get { return componentDescription; }
            set { componentDescription = value; }
        }
        public string CatagoryName
        {
            get { return catagoryName; }
            set { catagoryName = value; }
        }
        public int CatagoryID
        {
            get { return catagoryID; }
            set { catagoryID = value; }
        }
        public int ComponentID
        {
            get { return componentID; }
            set { componentID = value; }
        }

        public int LedgerAccountTypeID { get => ledgerAccountTypeID; set => ledgerAccountTypeID = value; }

        /// <summary>
        /// Creates an empty component; all starting values come from the field initializers above.
        /// </summary>
        public RateComponent()
        {
        }

        /// <summary>
        /// Used for calculating the components amount. The amount in the componnet gets changes based on the method
        /// i.e:
        /// 1. Per Person
        /// 2. Per Room per person
        /// 3. Presence of Children
        /// </summary>
        public void calculateAmount()
        {
            // Every formula scales Amount by counts read from the properties, and several IDs
            // share a formula; for example, with Adults 2, Childern 1 and Amount 50, case 5 gives
            // (2 + 1) * 50 = 150.
            switch (CalculationMethodID)
            {
                // Cases 1 and 3 charge adults only, and cases 2 and 4 charge children only, so
                // either ID of a pair gives the same result for the same inputs.
                case 1:
                    CalculatedAmount = Adults * Amount;
                    break;
                case 2:
                    CalculatedAmount = Childern * Amount;
                    break;

                case 3:
                    CalculatedAmount = Adults * Amount;
                    break;
                case 4:
                    CalculatedAmount = Childern * Amount;
                    break;

                case 5:
                    CalculatedAmount = (Adults + Childern) * Amount;
                    break;
                case 6:
                    CalculatedAmount = (Adults + Childern) * Amount;
                    break;

                // Room-based charges ignore guest counts; with NoOfRooms 3 and Amount 40 the
                // result is 120.
                case 7:
                    CalculatedAmount = NoOfRooms * Amount;
                    break;
                case 8:
                    CalculatedAmount = NoOfRooms * Amount;
                    break;

                // Cases 9 to 12 also multiply by LengthOfStay, so the charge grows with the number
                // of nights; with Adults 2, Amount 50 and LengthOfStay 3, case 9 gives 2 * 50 * 3
                // = 300.
                case 9:
                    CalculatedAmount = Adults * Amount*LengthOfStay;
                    break;
                case 10:
                    CalculatedAmount = Childern * Amount * LengthOfStay;
                    break;
                case 11:
                    CalculatedAmount = (Adults + Childern) * Amount * LengthOfStay;
                    break;
                case 12:
                    CalculatedAmount = NoOfRooms * Amount * LengthOfStay;
                    break;

                // Any other method ID leaves CalculatedAmount unchanged, keeping whatever value it
                // held before the call rather than resetting it.
                default:
                    break;
            }
        }
    }
}
