/*
 * Models one folio line item, which can act as a master that holds a list of sub-transactions (tax
 * lines, void offsets, package components, POS charges) and keeps running totals over them. The
 * creation methods copy the master's fields onto a new child through CopyParentToChild, then set
 * its amount, sign and tax flags. The owning FolioClass inserts the child in date order, and
 * Aggregate is then re-run. Tax children come from TaxCalculation rows and are fed back through
 * CreateNewSubTransaction, so a charge and its taxes are built by the same path. New children
 * usually start with a temporary dirty flag, which ChangeTemporaryItems later commits or discards,
 * while StoreOldStatusID and restoreOldStatusID let a status change be rolled back. Voiding adds
 * offsetting children rather than removing rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Linq;

namespace zenraLix.innUtilsV2
{

public partial class FolioItem : IEditable, ICloneable
{
    private int gcID = innConstants.DefaultIDMinusOne;
    #region "Public Variables"
    public DateTime dateEffective;
    public Guid itemID = innConstants.DefaultGuid;
    public int transactionID = -1;
    public int transactionStatusID = -1;
    public int CategoryID = -1; 
    public int ledgeraccountID = -1;
    public int ledgeraccounttypeid = -1;
    public int roomID = -1;
    public int reservationID = -1;
    public int referenceId = -1;
    public Guid parentItemID = innConstants.DefaultGuid;
    public int referenceTypeId = -1;
    public string dateStatement;
    public string dateAudited;
    public string Category;
    /// <summary>
    /// Holds the full caption. The displayCaption property returns a shortened form of it and
    /// writes to this field.
    /// </summary>
    public string displayCaptionFull;//Only for Validation
    public string ledgerAccountName;
    /// <summary>
    /// Snapshot taken by StoreOldStatusID. restoreOldStatusID and ChangeTemporaryItems(true) copy
    /// it back into transactionStatusID.
    /// </summary>
    public int oldtransactionStatusID = -1;
    public string roomNumber;
    public int propertyID;
    public string propertyName;
    public string note;
    public string itemDetail;
    public double amount;
    /// <summary>
    /// amount_aggregate, amount_taxes_aggregate, amount_RoomCharges and amount_Incidentals are
    /// reset and recomputed on every Aggregate call, so they are current only right after that
    /// call.
    /// </summary>
    public double amount_aggregate;
    public double amount_taxes_aggregate;
    public double amount_RoomCharges;
    public double amount_Incidentals;
    public double taxItemValue;
    public bool isPercent;
    public bool isVAT;
    public bool isTaxable = true;
    public bool isAutomatic = true;
    /// <summary>
    /// Only items with this flag set fold their subTransactions into GetAmount and Aggregate.
    /// GetMasterFItem also searches for it among children.
    /// </summary>
    public bool masterItem;
    /// <summary>
    /// Both constructors replace this null with an empty list, and Clone rebuilds it, so
    /// constructed items never hold null here.
    /// </summary>
    public List<FolioItem> subTransactions = null;
    /// <summary>
    /// Created only by the two-argument constructor when master is true. TheAmountSummary casts it
    /// to ItemBalance.
    /// </summary>
    public SummaryBase bSummary;
    /// <summary>
    /// The owning folio. Creation methods read FolioEntityType, FolioType, ClientID, PropertyID and
    /// ConnInnUtils from it and insert children through its AddFolioItemInDateOrder, so it must be
    /// set before any of them are called.
    /// </summary>
    public FolioClass Parent;
    public bool isIgnore;
    public bool isIncludedInGrid; //Tells if fitem present in the grid during posting
    public bool isItemAddedNow;
    public string dateCommission;
    public string transferDescription = string.Empty;
    /// <summary>
    /// Set on tax children to the ledger account whose amount the tax was computed from. It stays
    /// at the default when a caller passes 0.
    /// </summary>
    public int parentLedgerAccountID = innConstants.DEFAULTIDZERO;

    #endregion
    #region "Properties"

    private int itemQuantity = innConstants.DEFAULTIDZERO;
    private PaymentInfo paymentInformation;
    /// <summary>
    /// Cleared for this item and every descendant by setIsModifiedToFalseFItem.
    /// </summary>
    public bool isItemModified = false;
    public DateTime DueDate { get; set; }

    public double ItemPaidAmount { get; set; }

    public double ItemBalAmount { get; set; }

    public double ItemTotalAmount { get; set; }

    public string ItemStatus { get; set; }

    public bool isItemAdvanceUtilised { get; set; }

    public double ItemAdvanceDepositAmount { get; set; }

    public bool IsReservationItemRoute { get; set; }

    public bool IsFolioItemPosted { get; set; }

    public int AccountID { get; set; }
    private DateTime dateInsert;
    private bool doNotRoute;

    private FolioItemStatus folioItemStatusObj;
    private int derivedRateID;
    public FolioItemStatus FolioItemStatusObj
    {
        get { return folioItemStatusObj; }
        set { folioItemStatusObj = value; }
    }

    public PaymentInfo PaymentInformation
    {
        get { return paymentInformation; }
        set { paymentInformation = value; }
    }

    public int ItemQuantity
    {
        get { return itemQuantity; }
        set { itemQuantity = value; }
    }

    public string UserUpdateName
    {
        get { return userUpdateName; }
        set { userUpdateName = value; }
    }

    public DateTime UserUpdateDate
    {
        get { return userUpdateDate; }
        set { userUpdateDate = value; }
    }

    public int GCID
    {
        get { return gcID; }
        set { gcID = value; }
    }

    public int GiftCertificateNo
    {
        get { return giftCertificateNo; }
        set { giftCertificateNo = value; }
    }

    public int IssuedBy
    {
        get { return issuedBy; }
        set { issuedBy = value; }
    }

    public string IssuedTo
    {
        get { return issuedTo; }
        set { issuedTo = value; }
    }

    /// <summary>
    /// The trimmed length is tested, but the untrimmed text is cut. A 60-character caption comes
    /// back as its first 46 characters plus "...", which is 49 characters. A 48-character caption
    /// padded with trailing spaces to 55 characters is returned unchanged, spaces included.
    /// </summary>
    public string displayCaption
    {
        get
        {
            if (displayCaptionFull.Trim().Length <= 50)
            {
                return displayCaptionFull;
            }
            return displayCaptionFull.Substring(0, 46) + "...";
        }
        set { displayCaptionFull = value; }
    }

    public Guid TemplateItemID
    {
        get { return templateItemID; }
        set { templateItemID = value; }
    }
    private Guid templateItemID = innConstants.DefaultGuid;
    private int giftCertificateNo = innConstants.DefaultIDMinusOne;
    private int issuedBy = innConstants.DefaultIDMinusOne;
    private string issuedTo = string.Empty;
    private int userAudited = innConstants.DefaultIDMinusOne;
    public Guid ParentPaymentItemID = innConstants.DefaultGuid;
    private string userUpdateName = string.Empty;
    private DateTime userUpdateDate;


    public bool extendNight = false;

    public DateTime DateInsert
    {
        get { return dateInsert; }
        set { dateInsert = value; }
    }
    public String DateAudited
    {
        get { return dateAudited; }
        set { dateAudited = value; }
    }

    public int UserAudited
    {
        get { return userAudited; }
        set { userAudited = value; }
    }
    /// <summary>
    /// Set together with isTaxable = false whenever a tax child is exempted, in
    /// createSubTransactionForPackage and AddTaxSubtransaction.
    /// </summary>
    public bool isTaxExemptedToAdvanceDeposit = false;
    public int DerivedRateID
    {
        get { return derivedRateID; }
        set { derivedRateID = value; }
    }

    public bool DoNotRoute
    {
        get { return doNotRoute; }
        set { doNotRoute = value; }
    }

    #endregion
    #region "Constructor"
    /// <summary>
    /// Leaves Parent null and bSummary unset, so Parent has to be assigned later, for example
    /// through setParentProperty, before any creation method is used.
    /// </summary>
    public FolioItem()
    {
        subTransactions = new List<FolioItem>();
        masterItem = false;
    }

    /// <summary>
    /// Only masters get an ItemBalance summary, which TheAmountSummary needs.
    /// </summary>
    public FolioItem(bool master, FolioClass parent)
    {
        masterItem = master;
        if (masterItem)
        {
            bSummary = new ItemBalance();
        }
        subTransactions = new List<FolioItem>();
        Parent = parent;
    }

    #endregion

    #region "Methods"

    #region "General Methods"
    /// <summary>
    /// Identity is the itemID alone. Children built through CopyParentToChild inherit the master's
    /// itemID, so they compare equal to their master. Package children get a fresh Guid and do not.
    /// </summary>
    public bool Equals(FolioItem target)
    {
        Guid id = itemID;
        return itemID.Equals(target.itemID);
    }

    public override bool Equals(object obj)
    {
        if (obj is FolioItem)
        {
            return Equals((FolioItem)obj);
        }
        return false;
    }

    /// <summary>
    /// Starts from this item's rounded amount. For a master asked to aggregate, and whose status is
    /// not 8, it adds the rounded amounts of the qualifying children and then flips the sign
    /// according to the entity type and ledger type. Example: a master of 100 with a taxable child
    /// of 12 whose referenceTypeId is 1 gives 112 when includeTaxes is true and 100 when it is
    /// false. With ledger type 3 on a reservation folio (entity type 1) the result becomes -112.
    /// </summary>
    public double GetAmount(bool includeTaxes, bool aggregate, int folioEntityType, bool isQuote)
    {
        var tempAmount = Utils.getRoundValue(amount);
        // Refreshes the aggregate fields as a side effect. tempAmount does not read them.
        Aggregate();

        if ((masterItem) && aggregate && (transactionStatusID != 8))
        {
            foreach (var item in subTransactions)
            {
                // Children with referenceTypeId 1 are counted only when includeTaxes is true, and
                // children of ledger type 13 are never added here. Aggregate, by contrast,
                // subtracts the ledger type 13 children.
                if ((item.referenceTypeId != 1) || ((item.referenceTypeId == 1) && includeTaxes))
                {
                    if (item.ledgeraccounttypeid != 13)
                    {
                        bool isIgnoreCheckInCaseOfNoshow = false;
                        if (item.Parent.FolioEntityType == 1 && item.Parent.ReservationParent != null)
                        {
                            // Like Aggregate, this skips a reservation folio whose reservation is
                            // not loaded.
                            if (item.Parent.ReservationParent.ReservationStatusValue == ((int)ResStatus.noshow).ToString())
                            {
                                isIgnoreCheckInCaseOfNoshow = true;
                            }
                        }

                        // A child must be taxable and not ignored. The no-show case, where the
                        // child's folio is a reservation folio whose reservation has no-show
                        // status, counts it anyway.
                        if ((item.isTaxable && !item.isIgnore) || isIgnoreCheckInCaseOfNoshow)
                        {
                            tempAmount += Utils.getRoundValue(item.amount);
                        }
                    }
                }
            }
        }

        // The negation depends on the caller's folioEntityType, not on Parent. A reservation folio
        // flips ledger types 3 and 5.
        if (folioEntityType == 1) //Reservation Folio
        {
            if (ledgeraccounttypeid == 3 || ledgeraccounttypeid == 5)
            {
                tempAmount = Utils.getRoundValue(-tempAmount);
            }
        }
        else if (folioEntityType == 2) //Account Folio
        {
            // An account folio flips ledger types 3 and 9. On a gdsmaster folio it also flips type
            // 5. Only one of these checks can match a given ledger type, so the amount is negated
            // at most once.
            if (ledgeraccounttypeid == 3 || ledgeraccounttypeid == 9)
            {
                tempAmount = Utils.getRoundValue(-tempAmount);
            }
            if (Parent.FolioType == (int)folioType.gdsmaster)//GDS
            {
                if (ledgeraccounttypeid == 5)
                {
                    tempAmount = Utils.getRoundValue(-tempAmount);
                }
            }
        }
        return tempAmount;
    }
    /// <summary>
    /// amount_aggregate starts at the item's own amount. For masters not in status 8 or 10, each
    /// child adds to, subtracts from or skips a total. Example: a master of 100 with an ignored
    /// incidental child of 20 (ledger type 1), a taxable child of 8 with referenceTypeId 1, and a
    /// child of 30 with ledger type 13 ends with amount_aggregate 70, amount_taxes_aggregate 8 and
    /// amount_Incidentals 20.
    /// </summary>
    public void Aggregate()
    {
        amount_aggregate = amount;
        amount_taxes_aggregate = 0; //Tax aggregate is not being used		
        amount_RoomCharges = 0;
        amount_Incidentals = 0;

        if ((masterItem) && (transactionStatusID != 8) && (transactionStatusID != 10))
        {
            foreach (var item in subTransactions)
            {
                // Ordinary children add to the aggregate unless they are ignored. A child in a
                // reservation folio whose reservation is a no-show counts even when ignored.
                if (item.referenceTypeId != 1 && item.ledgeraccounttypeid != 13)
                {
                    bool isIgnoreCheckInCaseOfNoshow = false;
                    if (item.Parent.FolioEntityType == 1 && item.Parent.ReservationParent!=null)
                    {
                        if (item.Parent.ReservationParent.ReservationStatusValue == ((int)ResStatus.noshow).ToString())
                        {
                            isIgnoreCheckInCaseOfNoshow = true;
                        }
                    }

                    if (!item.isIgnore || isIgnoreCheckInCaseOfNoshow)
                    {
                        amount_aggregate += Utils.getRoundValue(item.amount);
                    }
                }
                else if (item.referenceTypeId == 1) //if this item is a tax reference item
                {
                    if (item.isTaxable)
                    {
                        amount_taxes_aggregate += Utils.getRoundValue(item.amount);
                    }
                }
                else
                {
                    // What remains here is ledger type 13 with a referenceTypeId other than 1.
                    // These are subtracted.
                    amount_aggregate -= Utils.getRoundValue(item.amount);
                }
                // The room charge and incidental totals do not depend on isIgnore or the tax
                // branch above. Every child of ledger type 2 or 1 is included.
                if (item.ledgeraccounttypeid == 2)
                {
                    amount_RoomCharges += Utils.getRoundValue(item.amount);
                }
                if (item.ledgeraccounttypeid == 1)
                {
                    amount_Incidentals += Utils.getRoundValue(item.amount);
                }
            }
        }
    }

    #endregion
    #region Display Text

    //Checks whether a + sign is to be displayed against the note (When more than 1 sub transaction exists with notes).
    public string NotesToDisplay()
    {
        // A single space in note acts as the marker for "children have notes". The marker is
        // cleared first and set again if any child's note is not the empty string. This overwrites
        // the master's own note field, so a real master note is replaced by " " whenever a child
        // carries a note.
        if (masterItem)
        {
            if (note == " ")
            {
                note = string.Empty; //Resetting notes since note at the time of void will be " "
            }

            foreach (var item in subTransactions)
            {
                if (item.note != string.Empty)
                {
                    note = " ";
                }
            }
        }
        return note;
    }

    public SummaryBase TheAmountSummary
    {
        // Each read re-runs ItemBalance.Summarize on this item before returning the summary
        // object. bSummary must be an ItemBalance, which only the master constructor creates.
        get
        {
            ((ItemBalance)bSummary).Summarize(this, true);
            return bSummary;
        }
    }

    #endregion
    #region Save Methods

    //This uses the static display for discontinued tax sub transactions
    public void CreateVoidItemTransactions(string notes, FolioItem selectedItem)
    {

        DataTable discontinuetaxTable = Parent.selectedItemDetails();// returns a datatable of tax items of the selected item.
        // Only an item already stored in the database is switched to modified. An item still
        // pending insert, or a temporary one, keeps its flag, so it is saved as an insert rather
        // than an update.
        if (DirtyFlag != (int)innConstants.RecordType.Inserted && DirtyFlag != (int)innConstants.RecordType.Temperory)
        {
            DirtyFlag = (int)innConstants.RecordType.IsModifiedDatabase;
        }
        // Unlike the one-argument overload, this keeps only the rows whose ParentItemId matches
        // selectedItem and does not set this item's status to void.
        foreach (var dr in discontinuetaxTable.Select("ParentItemId='" + selectedItem.itemID.ToString() + "'"))
        {
            fillFolioItem(dr, notes);
        }

    }
    /// <summary>
    /// Turns one tax-detail row into a temporary, streamlined child of this item, inserted in date
    /// order. It does not call Aggregate; voidFolioItem does that after all rows are added.
    /// </summary>
    public void fillFolioItem(DataRow dr, string notes)
    {
        int folioEntityType = Parent.FolioEntityType;
        FolioItem fItem = new FolioItem(false, Parent);
        CopyParentToChild(fItem);
        fItem.dateEffective = Convert.ToDateTime(dr["Date"]);
        fItem.CategoryID = Convert.ToInt32(dr["CategoryID"]);

        fItem.displayCaption = dr["displayCaption"].ToString();
        // The row amount keeps its sign for credit-type masters (ledger types 3 or 9, or 5 on a
        // reservation or gdsmaster folio) and is negated otherwise. A row amount of 5 becomes +5
        // under a master of type 3 and -5 under a master of type 1.
        if ((ledgeraccounttypeid == 3 || ledgeraccounttypeid == 9) || (ledgeraccounttypeid == 5 && (folioEntityType == 1 || Parent.FolioType == (int)folioType.gdsmaster)))
        {//When Tax Category is orginally a Credit (Payment Item) even thought the null entry is created as +ve

            fItem.amount = Convert.ToDouble(dr["amount"]);
        }
        else
        {
            fItem.amount = -(Convert.ToDouble(dr["amount"]));
        }
        fItem.amount = Utils.getRoundValue(fItem.amount);
        fItem.Category = dr["Category"].ToString();
        fItem.referenceTypeId = Convert.ToInt32(dr["referenceTypeId"]);
        fItem.referenceId = Convert.ToInt32(dr["referenceId"]);
        fItem.parentItemID = new Guid(dr["parentItemId"].ToString());
        fItem.itemDetail = dr["itemDetail"].ToString();
        fItem.transactionID = Convert.ToInt32(dr["transactionID"]);
        fItem.DirtyFlag = (int)innConstants.RecordType.Temperory;
        fItem.transactionStatusID = (int)folioItemStatus.streamlined; //On Add Button click on void item dialog box item is created with status streamlined
        fItem.derivedRateID = Convert.ToInt32(dr["derivedRateID"]);
        fItem.ledgeraccountID = Convert.ToInt32(dr["ledgerAccountID"]);
        fItem.isTaxable = Convert.ToBoolean(dr["isTaxable"]);
        // The void note is attached only to the row marked isMaster. Any non-empty note is also
        // kept in the session under "Itemnotes".
        if (Convert.ToBoolean(dr["isMaster"]))
        {
            fItem.note = notes;
        }
        if (notes != null && notes != string.Empty)
        {
            HttpContext.Current.Session["Itemnotes"] = notes;
        }
        Parent.AddFolioItemInDateOrder(subTransactions, fItem);
    }
    //This creates a static display of tax sub transactions
    public void CreateVoidItemTransactions(string notes)
    {
        DataTable taxTable = Parent.selectedItemDetails();// returns a datatable of tax items of the selected item.
        transactionStatusID = (int)folioItemStatus.void1;
        if (DirtyFlag != (int)innConstants.RecordType.Inserted && DirtyFlag != (int)innConstants.RecordType.Temperory)
        {
            DirtyFlag = (int)innConstants.RecordType.IsModifiedDatabase;
        }

        for (int i = 0; i < taxTable.Rows.Count; i++)
        {
            fillFolioItem(taxTable.Rows[i], notes);
        }
    }

    //collects parameters and calls the cunstructor to create a sub transaction
    public FolioItem CreateNewSubTransaction(ArrayList subDetails, string selectedTransactionID,
        string selectedItemID, int folioEntityType, bool isItemTaxable, bool isQuote, SqlConnection connInnUtils)
    {
        // Passes 0 as the parent ledger account, so tax children built through this overload keep
        // the default parentLedgerAccountID.
        return CreateNewSubTransaction(subDetails, selectedTransactionID, selectedItemID, folioEntityType, isItemTaxable, isQuote, connInnUtils, 0);
    }

    /// <summary>
    /// subDetails is positional: [0] date, [1] category or tax item ID, [2] tax or category name,
    /// [3] amount, [4] caption, [5] note, [6] "True" for a void, [7] tax value or "-1", [8]
    /// isPercent, [9] ledger account ID or empty, [10] isVAT. AddTaxSubtransaction builds this
    /// layout. drRows is the tax row when the child is a tax line.
    /// </summary>
    public FolioItem CreateNewSubTransaction(ArrayList subDetails, string selectedTransactionID,
         string selectedItemID, int folioEntityType, bool isItemTaxable, bool isQuote, SqlConnection connInnUtils, int pParentLedgerAccountID, DataRow drRows = null)
    {
        FolioItem fItem = new FolioItem(false, Parent);

        CopyParentToChild(fItem);

        fItem.isIncludedInGrid = true;
        fItem.CategoryID = Convert.ToInt32((string)subDetails[1]);
        fItem.displayCaption = (string)subDetails[4];
        fItem.isVAT = Convert.ToBoolean(subDetails[10].ToString());

        double amt = Convert.ToDouble(subDetails[3].ToString());

        fItem.amount = Utils.getRoundValue(amt);
        fItem.note = (string)subDetails[5];
        fItem.propertyID = propertyID;

        // A tax line is exempted for a key account only when the row's keyaccountid parses to a
        // positive number equal to this item's AccountID and its taxExempt text is "true", in any
        // letter case.
        if(drRows != null && drRows["keyaccountid"] != null && !string.IsNullOrWhiteSpace(drRows["keyaccountid"].ToString()))
        {
            int keyAccountId = 0;
            if(int.TryParse(drRows["keyaccountid"].ToString() , out keyAccountId) && keyAccountId > 0
                && AccountID > 0 && keyAccountId == AccountID)
            {
                if (drRows["taxExempt"] != null && string.Equals(drRows["taxExempt"].ToString(), "true" , StringComparison.OrdinalIgnoreCase))
                {
                    fItem.isTaxable = false;
                    fItem.note = "Tax not collected by Hotel";
                }
            }
        }

        fItem.taxItemValue = Convert.ToDouble(subDetails[7].ToString());
        fItem.isPercent = Convert.ToBoolean(subDetails[8].ToString());
        if (Convert.ToString(subDetails[9]) != string.Empty)
        {
            fItem.ledgeraccountID = Convert.ToInt32(subDetails[9].ToString());
        }
        // A credit-type master makes the child a credit too. The caption goes to itemDetail and
        // the amount is negated, so 12.5 becomes -12.5. Category and reference fields stay as
        // copied from the master.
        if ((ledgeraccounttypeid == 3 || ledgeraccounttypeid == 9) || (ledgeraccounttypeid == 5 && (folioEntityType == 1 || Parent.FolioType == (int)folioType.gdsmaster)))//when the original item is a credit, let the subitem also be a credit
        {
            fItem.itemDetail = (string)subDetails[4];
            fItem.amount = Utils.getRoundValue(-fItem.amount);
        }
        else
        {
            // A category ID of -1 in subDetails[1] makes the child take the master's ledger
            // account as its category.
            if (fItem.CategoryID == -1) //When the subtransaction is for tax items
            {
                fItem.Category = ledgerAccountName;
                fItem.CategoryID = ledgeraccountID;
                if (referenceTypeId == 2)  //only for package charges, displaycaption should be set as same as main transaction
                {
                    fItem.displayCaption = displayCaption;
                }
            }
            else
            {
                fItem.Category = (string)subDetails[2];
                // A tax value of "-1" marks a plain charge. The child is made an incidental charge
                // with no tax reference. Any other value makes it a tax line that points to its
                // own category ID.
                if (subDetails[7].ToString() != "-1") //if tax category is passed as -1, it means tax category is not selected
                {
                    fItem.referenceTypeId = (int)referenceType.taxItem;
                    fItem.referenceId = fItem.CategoryID;
                    if (pParentLedgerAccountID != 0)
                    {
                        fItem.parentLedgerAccountID = pParentLedgerAccountID;
                    }
                    fItem.displayCaption = (string)subDetails[2];
                }
                else
                {
                    fItem.referenceTypeId = -1;
                    fItem.referenceId = -1;
                    fItem.displayCaption = (string)subDetails[4];
                    fItem.ledgeraccounttypeid = (int)ledgerAccountType.incidentalCharges;
                }
            }
        }

        // The void marker turns this master void and flags it for update unless it is still
        // pending insert. The child itself is still created as streamlined.
        if (subDetails[6].ToString().Equals("True")) //This is a void item
        {
            fItem.transactionStatusID = (int)folioItemStatus.streamlined; //Instead of void streamlined is use - refer on void button click and sub trnasaction
            transactionStatusID = (int)folioItemStatus.void1;
            if (DirtyFlag != (int)innConstants.RecordType.Inserted)
            {
                DirtyFlag = (int)innConstants.RecordType.IsModifiedDatabase;
            }
        }
        else
        {
            fItem.transactionStatusID = (int)folioItemStatus.streamlined;
        }

        fItem.DirtyFlag = (int)innConstants.RecordType.Temperory;
        fItem.dateEffective = Convert.ToDateTime(subDetails[0]);
        if (isQuote)
        {
            fItem.isIgnore = true;
        }
        if (Convert.ToInt32((string)subDetails[1]) == -1 || (string)subDetails[7] == "-1")
        {
            // The "-1" transaction ID means there is no existing transaction, so the taxes are
            // treated as new (isNew true). Any other ID treats them as belonging to an existing
            // transaction.
            if (selectedTransactionID != "-1")
            {
                AddTaxSubTransaction(fItem.amount, fItem.dateEffective, false, selectedTransactionID,
                    selectedItemID, folioEntityType, isItemTaxable, isQuote, connInnUtils, Convert.ToString(subDetails[9]) != string.Empty ? Convert.ToInt32(subDetails[9].ToString()) : fItem.ledgeraccountID, fItem);
            }
            else
            {
                AddTaxSubTransaction(fItem.amount, fItem.dateEffective, true, selectedTransactionID,
                    selectedItemID, folioEntityType, isItemTaxable, isQuote, connInnUtils, Convert.ToString(subDetails[9]) != string.Empty ? Convert.ToInt32(subDetails[9].ToString()) : fItem.ledgeraccountID, fItem);
            }
        }

        Parent.AddFolioItemInDateOrder(subTransactions, fItem);

        // Runs after the insert so that the master's totals include the new child and its tax
        // lines.
        Aggregate();
        return fItem;
    }

    public void createSubTransactionForPackage(int categoryID, string itemDescription, double pAmount, string pNote,
       string categoryName, int rateQuantity, double taxItmValue, bool pIsPercent, bool pIsTaxable,
       bool isTaxItemTaxable, int referenceID, int pPackageType, bool pIsVAT)
    {
        // Uses this item's own effective date and passes 0 as the parent ledger account.
        createSubTransactionForPackage(categoryID, itemDescription, pAmount, pNote,
       categoryName, rateQuantity, taxItmValue, pIsPercent, pIsTaxable,
       isTaxItemTaxable, referenceID, dateEffective, innConstants.DEFAULTIDZERO, pPackageType, pIsVAT);
    }

    /// <summary>
    /// Unlike the other creators, this does not copy the master's fields. It assigns a fresh Guid
    /// and sets each field from the arguments. A non-zero taxItmValue turns the child into a
    /// tax-category line that references the tax item.
    /// </summary>
    public void createSubTransactionForPackage(int categoryID, string itemDescription, double pAmount, string pNote,
        string categoryName, int rateQuantity, double taxItmValue, bool pIsPercent, bool pIsTaxable,
        bool isTaxItemTaxable, int referenceID, DateTime effectiveDate, int pParentLedgerAccountID, int pPackageType, bool pIsVAT)
    {
        FolioItem fItem = new FolioItem(false, Parent);
        fItem.itemID = getNextEntityCount();
        fItem.transactionStatusID = (int)folioItemStatus.streamlined;
        fItem.dateEffective = effectiveDate;
        fItem.ledgerAccountName = categoryName;
        fItem.ledgeraccountID = categoryID;
        fItem.ledgeraccounttypeid = pPackageType;
        fItem.Category = categoryName;
        fItem.CategoryID = categoryID;
        fItem.propertyID = propertyID;
        fItem.displayCaption = itemDescription;
        fItem.note = pNote;
        fItem.roomID = roomID;
        fItem.amount = Utils.getRoundValue(pAmount);
        fItem.ItemQuantity = rateQuantity;
        if (taxItmValue != 0)
        {
            fItem.taxItemValue = taxItmValue;
            fItem.isPercent = pIsPercent;
            fItem.isVAT = pIsVAT;
            fItem.referenceTypeId = (int)referenceType.taxItem;
            fItem.referenceId = referenceID;
            fItem.parentLedgerAccountID = pParentLedgerAccountID;
            fItem.ledgeraccounttypeid = (int)ledgerAccountType.taxCategory;
            // Exemption needs both conditions: the package is not taxable and the tax row is
            // marked exempt. `&` evaluates both booleans, which here gives the same result as
            // `&&`.
            if (!pIsTaxable & isTaxItemTaxable)
            {
                fItem.isTaxable = false;
                fItem.isTaxExemptedToAdvanceDeposit = true;
            }
        }
        // Automatic masters get children that are already committed (Inserted). Otherwise the
        // children stay temporary until ChangeTemporaryItems runs.
        if (isAutomatic)
        {
            fItem.DirtyFlag = (int)innConstants.RecordType.Inserted;
        }
        else
        {
            fItem.DirtyFlag = (int)innConstants.RecordType.Temperory;
        }

        Parent.AddFolioItemInDateOrder(subTransactions, fItem);

        // Runs for tax children as well, looking up taxes on the tax's own ledger account. The
        // recursion stops only where that lookup returns no rows.
        checkForTaxSubtransactions(categoryID, pAmount, pIsTaxable, effectiveDate, pPackageType, fItem);
    }


    /// <summary>
    /// For each tax configured on the category, this computes the tax and adds it as a package
    /// child by calling createSubTransactionForPackage, which recurses through this method.
    /// </summary>
    private void checkForTaxSubtransactions(int categoryID, double pAmount, bool pIsTaxable, DateTime taxDateTime, int pPackageType, FolioItem fItem)
    {
        TaxCalculation taxCalcObj = new TaxCalculation(Parent.ConnInnUtils);
        DataTable taxTable = taxCalcObj.GetTaxDetails(Parent.ClientID, Parent.PropertyID, categoryID, null, -1).Tables[0];
        double taxAmount = 0;
        foreach (DataRow taxDr in taxTable.Rows)
        {
            // For non-VAT rows the tax comes from the original pAmount.
            taxAmount = taxCalcObj.CalculateTaxAmount(Convert.ToBoolean(taxDr["isPercent"]), Convert.ToDouble(taxDr["taxItemValue"]), pAmount);
            if (Convert.ToBoolean(taxDr["isVAT"]))
            {
                if (Convert.ToBoolean(taxDr["isPercent"]))
                {
                    // Percent VAT is backed out of the current gross. With 120 at 20%, the tax is
                    // 120 - 120 / 120 × 100 = 20, and fItem.amount drops to 100. Later VAT rows
                    // work on the already reduced amount.
                    taxAmount = fItem.amount - (fItem.amount / (100 + Convert.ToDouble(taxDr["taxItemValue"])) * 100);
                }
                // Fixed VAT is subtracted straight from fItem, which is already in the list, so
                // the stored child reflects the change.
                fItem.amount = fItem.amount - taxAmount;
            }
            createSubTransactionForPackage(Convert.ToInt32(taxDr["ledgerAccountID"]),
                Convert.ToString(taxDr["taxItemName"]), taxAmount, string.Empty,
                Convert.ToString(taxDr["taxItemName"]), 0, Convert.ToDouble(taxDr["taxItemValue"]),
                Convert.ToBoolean(taxDr["isPercent"]), pIsTaxable, Convert.ToBoolean(taxDr["taxExempt"]),
                Convert.ToInt32(taxDr["taxitemID"]), taxDateTime, categoryID, pPackageType, Convert.ToBoolean(taxDr["isVAT"]));
        }
    }

    /// <summary>
    /// Adds a committed (Inserted), streamlined incidental child for a POS charge. An empty amount
    /// becomes 0, and ledgerAccID must parse as an integer. The dateEffective parameter hides the
    /// field of the same name, so the child gets the argument value.
    /// </summary>
    public void CreateSubTransactionForPOS(string transcationType, string amount, int folioEntityType,
        bool isTaxable, string ledgerAccName, string ledgerAccID, SqlConnection ConnInnUtils, DateTime dateEffective)
    {
        try
        {
            if (this != null)
            {
                FolioItem fItem = new FolioItem(false, Parent);

                CopyParentToChild(fItem);

                fItem.isIncludedInGrid = true;
                fItem.CategoryID = 0;
                fItem.isVAT = false;
                fItem.amount = Convert.ToDouble(Utils.IsStringEmptyOrNull(amount) ? "0.0" : amount);
                fItem.note = string.Empty;
                fItem.taxItemValue = -1;
                fItem.isPercent = false;
                fItem.ledgeraccountID = Convert.ToInt32(ledgerAccID);
                fItem.ledgeraccounttypeid = (int)ledgerAccountType.incidentalCharges;
                fItem.transactionStatusID = (int)folioItemStatus.streamlined;
                fItem.DirtyFlag = (int)innConstants.RecordType.Inserted;
                fItem.dateEffective = dateEffective;
                fItem.referenceId = -1;
                fItem.referenceTypeId = -1;
                // Same truncation as displayCaption: more than 50 characters keeps the first 46
                // plus "...". Shorter text is trimmed instead.
                fItem.displayCaption = (transcationType.Length > 50) ? transcationType.Substring(0, 46) + "..." : transcationType.Trim();
                fItem.isIgnore = Parent.IsQuote;

                // Commits any temporary children already pending on this item before the POS child
                // is added.
                ChangeTemporaryItems(false);

                Parent.AddFolioItemInDateOrder(subTransactions, fItem);

                Aggregate();
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    //Copies every field except the fields which are to be different for each subtransactions
    public void CopyParentToChild(FolioItem fItem)
    {
        fItem.itemID = itemID;
        fItem.transactionID = -1;
        fItem.transactionStatusID = transactionStatusID;
        fItem.Category = Category;
        fItem.CategoryID = CategoryID;
        fItem.displayCaption = displayCaption;
        fItem.ledgerAccountName = ledgerAccountName;
        fItem.ledgeraccountID = ledgeraccountID;
        fItem.ledgeraccounttypeid = ledgeraccounttypeid;
        fItem.roomID = roomID;
        fItem.roomNumber = roomNumber;
        fItem.propertyID = propertyID;
        fItem.propertyName = propertyName;
        fItem.reservationID = reservationID;
        fItem.referenceId = referenceId;
        fItem.referenceTypeId = referenceTypeId;
        fItem.taxItemValue = 0;
        fItem.isPercent = false;
        fItem.isVAT = false;
        fItem.isAutomatic = isAutomatic;
        fItem.ParentPaymentItemID = ParentPaymentItemID;//To know where the transaction should be added when "Include Deposits/Payments" option is "Separate Payments/Deposit for refunds"
    }

    public FolioItem AddTaxSubTransaction(double pAmount, DateTime effectiveDate, bool isNew, string selectedTransactionID, string selectedItemID,
        int folioEntityType, bool isItemTaxable, bool isQuote, SqlConnection connInnUtils)
    {
        // Uses this item's own ledger account and passes this item as the one whose amount VAT
        // adjusts.
        return AddTaxSubTransaction(pAmount, effectiveDate, isNew, selectedTransactionID, selectedItemID,
        folioEntityType, isItemTaxable, isQuote, connInnUtils, ledgeraccountID, this);
    }

    /// <summary>
    /// An empty or "-1" transaction ID loads the configured taxes for the ledger account. Any other
    /// ID loads the taxes recorded on that existing transaction and item. Fixed taxes for a
    /// non-empty ID are handled afterwards by GetFixedTaxItemsToAdd.
    /// </summary>
    public FolioItem AddTaxSubTransaction(double pAmount, DateTime effectiveDate, bool isNew, string selectedTransactionID, string selectedItemID,
        int folioEntityType, bool isItemTaxable, bool isQuote, SqlConnection connInnUtils, int pLedgerAccountID, FolioItem pFItem)
    {
        DataTable taxTable;
        FolioItem fItem = null;
        double taxAmountTemp;
        TaxCalculation taxCalcObj = new TaxCalculation(connInnUtils);
        if ((selectedTransactionID.Equals(string.Empty)) || (selectedTransactionID.Equals("-1"))) //if selectedTransactionID is empty then it will 
        {  //Get the Tax Categories and generate subtransactions
            // Reservation folios restrict the lookup to "Room Charge", and the item's AccountID is
            // passed through. The VAT step then rewrites pFItem.amount to its net value before any
            // tax lines are built.
            taxTable = taxCalcObj.GetTaxDetails(Parent.ClientID, Parent.PropertyID, pLedgerAccountID, Parent.FolioEntityType == 1 ? "Room Charge" : null, this.AccountID).Tables[0];
            updateFItemAmountForVAT(pAmount, pFItem, taxTable);
            for (int i = 0; i < taxTable.Rows.Count; i++)
            {
                // Percent rows are computed on the gross pAmount and fixed rows use their value
                // directly. AddTaxSubtransaction later recomputes percent VAT from the net amount.
                taxAmountTemp = Convert.ToBoolean(taxTable.Rows[i]["isPercent"]) ? taxCalcObj.CalculateTaxAmount(Convert.ToBoolean(taxTable.Rows[i]["isPercent"]), Convert.ToDouble(taxTable.Rows[i]["taxItemValue"]), pAmount) : Convert.ToDouble(taxTable.Rows[i]["taxItemValue"]);
                // With an empty ID every row is added. With "-1" only percent rows are added here,
                // because fixed rows come from GetFixedTaxItemsToAdd below.
                if (selectedTransactionID.Equals(string.Empty)) //This is for package items where the tax is calculated irrespective of whether the tax category is percentage or fixed
                {
                    AddTaxSubtransaction(taxTable.Rows[i], fItem, taxAmountTemp, effectiveDate, isNew,
                        selectedTransactionID, selectedItemID, folioEntityType, isItemTaxable, isQuote,
                        connInnUtils, pLedgerAccountID, pFItem);
                }
                else if (Convert.ToBoolean(taxTable.Rows[i]["isPercent"]))
                {
                    AddTaxSubtransaction(taxTable.Rows[i], fItem, taxAmountTemp, effectiveDate, isNew,
                     selectedTransactionID, selectedItemID, folioEntityType, isItemTaxable, isQuote,
                     connInnUtils, pLedgerAccountID, pFItem);
                }
            }
        }
        else //Else if a folioItemId is passed then generate the subtransaction for the taxes with status void.
        {
            taxTable = taxCalcObj.GetSelectedFolioTaxItems(Convert.ToInt32(selectedTransactionID), new Guid(selectedItemID));
            for (int i = 0; i < taxTable.Rows.Count; i++)
            {
                //if tax item is pre-configured as 'tax exempted', do not charge the tax
                foreach (FolioItem subItem in this.subTransactions)
                {
                    // For an existing transaction, each tax row's taxExempt value is replaced by
                    // the exemption state of the matching tax child already on this item.
                    if ((subItem.referenceId == Convert.ToInt32(taxTable.Rows[i]["taxItemID"])) && (subItem.referenceTypeId == (int)referenceType.taxItem))
                    {
                        taxTable.Rows[i]["taxExempt"] = !subItem.isTaxable;
                    }
                }

                // Only percent taxes are rebuilt in this branch, so the ternary on the next line
                // always takes its first arm.
                if (Convert.ToBoolean(taxTable.Rows[i]["isPercent"]))
                {
                    taxAmountTemp = Convert.ToBoolean(taxTable.Rows[i]["isPercent"]) ? taxCalcObj.CalculateTaxAmount(Convert.ToBoolean(taxTable.Rows[i]["isPercent"]), Convert.ToDouble(taxTable.Rows[i]["taxItemValue"]), pAmount) : Convert.ToDouble(taxTable.Rows[i]["taxItemValue"]);

                    AddTaxSubtransaction(taxTable.Rows[i], fItem, taxAmountTemp, effectiveDate, isNew,
                        selectedTransactionID, selectedItemID, folioEntityType, isItemTaxable, isQuote,
                        connInnUtils, pLedgerAccountID, pFItem);
                }
            }
        }
        if (!selectedTransactionID.Equals(string.Empty))
        {
            var fixedTaxRowsToAddForVoidItem = GetFixedTaxItemsToAdd(taxTable, pFItem);
            if (fixedTaxRowsToAddForVoidItem.Count > 0)
            {
                foreach (var dr in fixedTaxRowsToAddForVoidItem)
                {
                    AddTaxSubtransaction(dr.Item1, fItem, dr.Item2, effectiveDate, isNew, selectedTransactionID, selectedItemID, folioEntityType, isItemTaxable, isQuote, connInnUtils, pLedgerAccountID, pFItem);
                }
            }
        }

        return fItem;
    }

    /// <summary>
    /// Decides whether fixed taxes should be charged again or reversed. The sum of both aggregates
    /// shows whether money remains, and the parity of children that reference the first fixed tax
    /// item shows whether that tax is currently charged. Example with a fixed tax of 5: a first
    /// charge has money and an even count of 0, so +5 is added. After a void brings the total to 0
    /// with a count of 1, -5 is added. Other combinations return an empty list.
    /// </summary>
    public List<Tuple<DataRow, double>> GetFixedTaxItemsToAdd(DataTable taxTable, FolioItem newFItemAdded)
    {
        var list = new List<Tuple<DataRow, double>>();
        if (taxTable != null && taxTable.Rows.Count > 0)
        {
            var fixedTaxRow = taxTable.AsEnumerable().FirstOrDefault(x => !Convert.ToBoolean(x["isPercent"]));
            if (fixedTaxRow != null)
            {
                Aggregate();
                newFItemAdded.Aggregate();

                //for every void item, don't add the fixed tax item to the foliyo again
                bool moneyExists = true;
                // newFItemAdded is usually not a master, so its aggregate is just its own amount.
                if (this.amount_aggregate + newFItemAdded.amount_aggregate == 0)
                {
                    moneyExists = false;
                }
                bool toAdd = false;
                int count = 0;
                // With no children the count stays 0, so toAdd stays false.
                if (subTransactions.Count > 0)
                {
                    var taxItemId = Convert.ToInt32(fixedTaxRow["taxItemID"]);
                    foreach (var subTransaction in subTransactions)
                    {
                        //because there are cases where an existing fixed tax exists, and a new tax item is added with the same name, so this condition will always prevent the fixed tax item to be added
                        if (subTransaction.referenceId == taxItemId)
                        { count++; }
                    }
                    if (count % 2 == 0)
                    {
                        toAdd = false;
                    }
                    else
                        toAdd = true;

                }

                if(moneyExists && !toAdd)
                {
                    foreach (DataRow taxRows in taxTable.Rows)
                    {
                        if (!Convert.ToBoolean(taxRows["isPercent"]))
                        {
                            var amount = Convert.ToDouble(taxRows["taxItemValue"]);
                            list.Add(new Tuple<DataRow, double>(taxRows, amount));
                        }
                    }
                }
                else if (!moneyExists && toAdd)
                {
                    foreach (DataRow taxRows in taxTable.Rows)
                    {
                        if (!Convert.ToBoolean(taxRows["isPercent"]))
                        {
                            var amount = (-1) * Convert.ToDouble(taxRows["taxItemValue"]);

                            //if fixed tax item is a vat item, update the amount of the current item by subtracting the vat money with it
                            if (Convert.ToBoolean(taxRows["isVAT"]))
                            {
                                // Reversing a fixed VAT also adds the negative value to the new
                                // item's amount.
                                newFItemAdded.amount = newFItemAdded.amount + amount;
                            }

                            list.Add(new Tuple<DataRow, double>(taxRows, amount));
                        }
                    }

                }
         
            }
        }
        return list;
    }

    /// <summary>
    /// Converts a gross amount to net using the sum of the percent VAT rates. With 20% and 5% the
    /// divisor is 1.25, so 125 becomes 100. Fixed VAT is left for AddTaxSubtransaction to subtract.
    /// </summary>
    public void updateFItemAmountForVAT(double pAmount, FolioItem pFItem, DataTable pTaxTable)
    {
        //****call this method when adding subtransactions
        double vatPart = 0;
        for (int i = 0; i < pTaxTable.Rows.Count; i++)
        {
            if (Convert.ToBoolean(pTaxTable.Rows[i]["isVAT"]) && Convert.ToBoolean(pTaxTable.Rows[i]["isPercent"]))
            {
                vatPart += Convert.ToDouble(pTaxTable.Rows[i]["taxItemValue"]) / 100;
            }
        }
        pFItem.amount = pAmount / (1 + vatPart);
    }

    /// <summary>
    /// Converts one tax row into the positional subDetails list and creates the child through
    /// CreateNewSubTransaction on this item. Because fItem is a by-value parameter, the child it
    /// assigns stays local to this method.
    /// </summary>
    private void AddTaxSubtransaction(DataRow taxDr, FolioItem fItem, double taxAmountTemp,
        DateTime effectiveDate, bool isNew, string selectedTransactionID, string selectedItemID,
        int folioEntityType, bool isItemTaxable, bool isQuote, SqlConnection connInnUtils, int pLedgerAccountID, FolioItem pFItem)
    {
        int taxItemID = Convert.ToInt32(taxDr["taxItemID"]);
        String taxItemName = Convert.ToString(taxDr["taxItemName"]);
        double taxItemValue = Convert.ToDouble(taxDr["taxItemValue"]);
        bool isPercent = Convert.ToBoolean(taxDr["isPercent"]);
        bool isVAT = Convert.ToBoolean(taxDr["isVAT"]);
        int taxLedgerAccountId = Convert.ToInt32(taxDr["ledgerAccountID"]);

        ArrayList subTransDetails = new ArrayList();
        subTransDetails.Add(effectiveDate.ToShortDateString());
        subTransDetails.Add(taxItemID.ToString());
        subTransDetails.Add(taxItemName);
        if (isVAT)
        {
            // Percent VAT is recomputed from the net amount that is already in pFItem: net 100 at
            // 20% gives 20.
            if (isPercent)
            {
                taxAmountTemp = pFItem.amount * Convert.ToDouble((taxItemValue).ToString()) / 100;
            }
            else
            {
                // Fixed VAT lowers the charged item's amount by the tax value.
                pFItem.amount = pFItem.amount - (Convert.ToDouble(taxAmountTemp.ToString()));
            }
        }
        subTransDetails.Add(taxAmountTemp.ToString());
        // Empty caption and note, and "false" in the void slot. The void decision is left to the
        // charge being processed.
        subTransDetails.Add("");
        subTransDetails.Add("");
        subTransDetails.Add("false");
        subTransDetails.Add(taxItemValue.ToString());
        subTransDetails.Add(isPercent);
        subTransDetails.Add(taxLedgerAccountId);
        subTransDetails.Add(isVAT);

        fItem = CreateNewSubTransaction(subTransDetails, selectedTransactionID, selectedItemID,
            folioEntityType, isItemTaxable, isQuote, connInnUtils, pLedgerAccountID, taxDr/*this is taxTable.Row[i]*/);
        if (isNew)
        {
            if (!isItemTaxable && Convert.ToBoolean(taxDr["taxExempt"])) //To exclude the isTaxable from subitems
            {
                fItem.isTaxable = false;
                fItem.isTaxExemptedToAdvanceDeposit = true;
            }
        }
        else
        {
            if (Convert.ToBoolean(taxDr["taxExempt"])) //if the item is tax exempted do not charge tax
            {
                fItem.isTaxable = false;
                fItem.isTaxExemptedToAdvanceDeposit = true;
            }
        }
        // Overrides the temporary flag set by CreateNewSubTransaction when this master is
        // automatic.
        fItem.DirtyFlag = isAutomatic ? (int)innConstants.RecordType.Inserted : (int)innConstants.RecordType.Temperory; ;
    }

    #endregion
    #region Other Methods

    /// <summary>
    /// Copies this item's amount and ledger account onto every item in the list and re-runs
    /// Aggregate once per item. It does not add the items to subTransactions.
    /// </summary>
    public void AddTax(List<FolioItem> taxItemList)
    {
        if (!taxItemList.Any()) return;
        foreach (var item in taxItemList)
        {
            item.amount = amount;
            item.parentLedgerAccountID = ledgeraccountID;
            Aggregate();
        }
    }

    //This method resets all the temporary items to their original status (Resetting the user selection)
    public void ChangeTemporaryItems(bool remove)
    {
        if (remove)
        {
            transactionStatusID = oldtransactionStatusID;
        }
        // The loop runs backwards so that RemoveAt does not shift children that have not yet been
        // visited.
        for (int i = subTransactions.Count - 1; i >= 0; i--)
        {
            FolioItem fItem = subTransactions[i];
            if (fItem.DirtyFlag == (int)innConstants.RecordType.Temperory)
            {
                if (remove)
                {
                    subTransactions.RemoveAt(i);
                }
                else
                {
                    fItem.DirtyFlag = (int)innConstants.RecordType.Inserted;
                    if (DirtyFlag == (int)innConstants.RecordType.NoChange)
                    {
                        DirtyFlag = (int)innConstants.RecordType.IsModifiedDatabase;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops temporary children but leaves the status alone, then refreshes the totals.
    /// </summary>
    public void RemoveTemporarySubTrasaction()
    {
        for (int i = subTransactions.Count - 1; i >= 0; i--)
        {
            FolioItem fItem = subTransactions[i];
            if (fItem.DirtyFlag == (int)innConstants.RecordType.Temperory)
            {
                subTransactions.RemoveAt(i);
            }
        }
        Aggregate();
    }

    /// <summary>
    /// Call this before a temporary status change so that ChangeTemporaryItems(true) or
    /// restoreOldStatusID can undo it.
    /// </summary>
    public void StoreOldStatusID()
    {
        oldtransactionStatusID = transactionStatusID;
    }

    public void restoreOldStatusID()
    {
        transactionStatusID = oldtransactionStatusID;
    }
    /// <summary>
    /// Works on the argument, not on this item, and goes one level deep. Grandchildren keep their
    /// previous Parent.
    /// </summary>
    public void setParentProperty(FolioItem fItem, FolioClass fClass)
    {
        fItem.Parent = fClass;
        foreach (FolioItem subFItem in fItem.subTransactions)
        {
            subFItem.Parent = fClass;
        }
    }
    /// <summary>
    /// The order matters: the parent must know the selected item before CreateVoidItemTransactions
    /// reads its tax details. When isChangeItems is false, the new children stay temporary and can
    /// still be discarded.
    /// </summary>
    public void voidFolioItem(string pVoidNote, bool isChangeItems)
    {
        Parent.SelectedItem(itemID);
        CreateVoidItemTransactions(pVoidNote);
        Aggregate(); //always call aggregated before changing temporary items, as this method uses the aggregate amounts for calculating tax
        if (isChangeItems)
        {
            ChangeTemporaryItems(false);
        }
    }

    public void voidFolioItem(string pVoidNote)
    {
        voidFolioItem(pVoidNote, true);
    }
    /// <summary>
    /// referenceId is treated as a folio ID. The folio row's reservation or account, chosen by
    /// whether Category equals the reservation payment constant, is resolved to a folio in
    /// objfolioClasses. A room ID on the row narrows the search to that room's sub-folio. Returns
    /// false when no folio is found.
    /// </summary>
    public bool CheckTransferItem(FolioClasses objfolioClasses, SqlConnection connInnUtils)
    {

        FolioQueries objFolioQueries = new FolioQueries(connInnUtils);
        DataRow dr = objFolioQueries.getFolioDetails(referenceId).Tables[0].Rows[0];
        int cmpfolioid = innConstants.DefaultIDMinusOne;
        if (dr != null)
        {
            if (Category.ToString().Equals(innConstants.ReservationPayment))
            {
                cmpfolioid = Utils.GetfolioIDForAssociatedReservation((int)dr["reservationID"], connInnUtils);
            }
            else
            {
                cmpfolioid = Utils.GetfolioIDForAssociatedAccount((int)dr["accountID"], connInnUtils);
            }

            FolioClass folio = objfolioClasses.getFolioObject(cmpfolioid);
            if (folio != null && !Convert.IsDBNull(dr["roomID"]))
            {
                folio = folio.SubFolios.getFolioObject(Convert.ToInt32(dr["roomID"].ToString()));
            }
            if (folio != null)
            {
                return folio.CheckTransferItem(this.itemID);
            }
        }
        return false;
    }

    /// <summary>
    /// This method is used to check whether the item should be a card type.
    /// </summary>
    /// <returns></returns>
    public bool IsCardType()
    {
        // True for statuses 7, 8, 9 and 10.
        if ((transactionStatusID == 7 || transactionStatusID == 8 || transactionStatusID == 9 || transactionStatusID == 10))
        {
            return true;
        }
        return false;
    }

    public bool IsItemPosted()
    {
        // An item counts as posted as soon as any of the statement, commission or audit dates is
        // non-null. An empty string counts as set.
        if ((dateStatement == null && dateCommission == null && dateAudited == null))
        {
            return false;
        }
        return true;
    }
    public void CancelFItem(bool ismaster, bool isIgnore, FolioClass folioObject,
      SqlCommand InnCenterCommand)
    {
        // Overwrites the master and ignore flags, marks the item for update and stamps the time,
        // then hands the item to the folio's save logic with the given command.
        this.masterItem = ismaster;
        this.isIgnore = isIgnore;
        DirtyFlag = (int)innConstants.RecordType.IsModifiedDatabase;
        UserUpdateDate = DateTime.Now;
        folioObject.SetFItemToSave(this, InnCenterCommand);
    }

    /// <summary>
    /// Cancels this item and, when asked, only its direct children. Each child receives the same
    /// ismaster value.
    /// </summary>
    public void CancelFItem(bool ismaster, bool isIgnore, FolioClass folioObject,
      SqlCommand InnCenterCommand, bool isSubTransactions)
    {
        CancelFItem(ismaster, isIgnore, folioObject, InnCenterCommand);

        if (isSubTransactions)
        {
            foreach (FolioItem fItem in this.subTransactions)
            {
                fItem.CancelFItem(ismaster, isIgnore, folioObject, InnCenterCommand);
            }
        }
    }

    /// <summary>
    /// Walks the whole tree and cancels only the items whose status equals transactionstatusId. A
    /// value of -1 cancels nothing but still walks every level.
    /// </summary>
    public void CancelFItem(bool ismaster, bool isIgnore, FolioClass folioObject,
       SqlCommand InnCenterCommand, int transactionstatusId)
    {
        if (transactionstatusId != innConstants.DefaultIDMinusOne)
        {
            if (transactionStatusID == transactionstatusId)
            {
                CancelFItem(ismaster, isIgnore, folioObject, InnCenterCommand);
            }
        }

        foreach (FolioItem fItem in this.subTransactions)
        {
            fItem.CancelFItem(ismaster, isIgnore, folioObject, InnCenterCommand, transactionstatusId);
        }
    }

    /// <summary>
    /// Searches the direct children only when this item is not a master. It returns the first
    /// master child found, or null for a master item or when there is no match.
    /// </summary>
    public FolioItem GetMasterFItem()
    {
        FolioItem masterfItem = null;
        if (!masterItem)
        {
            foreach (FolioItem fItem in this.subTransactions)
            {
                if (fItem.masterItem)
                {
                    masterfItem = fItem;
                    break;
                }
            }
        }
        return masterfItem;
    }
    #endregion

    #region void Payment item

    /// <summary>
    /// Voids this item and, for sub-item or note references, adds void offsets on the folio named
    /// by referenceId. With a reservation, that folio is looked up through it. With only an
    /// account, the associated reservation or account row leads to the folio, which may be one of
    /// its sub-folios. Finally the user and time are stamped, and the parent folio is flagged for
    /// update.
    /// </summary>
    public void voidPaymentItem(Reservation curRes, Account curAcc, string voidNote,
        SqlConnection connInnUtils, string userName, bool isChangeStatus)
    {
        //Note: void payment item should not directly change the item status to void. Instead, new item/sub items must be created with negative amounts.
        //So only FolioItem level "voidFolioItem" function should mark the status as void, not this.
        voidFolioItem(voidNote, isChangeStatus);  //These line will create a streamlined transaction and sets the transactionStatus of the parent to void
        //Create a subtransaction for resreservation/account level folio. 
        //Level to be determined based on referenceId

        if (curRes != null)
        {
            FolioClass fclass = null;
            if (referenceTypeId == (int)referenceType.subItem || referenceTypeId == (int)referenceType.Note) //subItem - payment made for this item
            {
                if (this.ledgerAccountName.Equals(innConstants.ReservationPayment))
                {
                    fclass = Utils.GetResFolioObjectForFolioID(this.referenceId, curRes, curAcc, connInnUtils);
                }
                else
                {
                    fclass = Utils.GetFolioObjectForFolioID(this.referenceId, curRes, curAcc, connInnUtils);
                }

                if (fclass != null)
                {
                    fclass.CreateVoidSubTransactionsForFItem(this, connInnUtils);
                    fclass.FolioStatus = (int)innConstants.RecordType.IsModifiedDatabase;//So that it the folio is saved the status will be changed to 'open'
                }
            }
        }
        else if (curAcc != null)
        {
            if (referenceTypeId == (int)referenceType.subItem || referenceTypeId == (int)referenceType.Note) //subItem - payment made for this item
            {
                DataRow drAssociated;
                FolioClass fclass = null, fClassResAcc;
                if (referenceTypeId == (int)referenceType.Note)
                {
                    // A note reference points at an associated reservation. Its folio is built and
                    // loaded into ResFolios first if it is not already there.
                    drAssociated = curAcc.DtAssociatedReservation.Select("folioID=" + this.referenceId.ToString())[0];

                    //if folioclass is not loaded earlier in accountFolios collections, build it and load it.
                    if (!curAcc.ResFolios.checkKeyTypeExists(Convert.ToInt32(drAssociated["reservationID"]), innConstants.FolioModes.ReservationMode.ToString()))
                    {
                        Utils.setReservationFolioObject(this.referenceId, curAcc, connInnUtils);
                    }

                    fClassResAcc = curAcc.ResFolios.getFolioObject(Convert.ToInt32(drAssociated["reservationID"]));
                }
                else
                {
                    drAssociated = curAcc.DtAssociatedAccount.Select("folioID=" + this.referenceId.ToString())[0];
                    fClassResAcc = curAcc.AccFolios.getFolioObject(Convert.ToInt32(drAssociated["folioId"]));
                }

                if (fClassResAcc != null)
                {
                    // The folio found may be the referenced one itself. If not, the referenced
                    // folio is looked up among its sub-folios.
                    if (fClassResAcc.FolioID == this.referenceId)
                    {
                        fclass = fClassResAcc;
                    }
                    else if (fClassResAcc.SubFolios != null)
                    {
                        fclass = fClassResAcc.SubFolios.getFolioObject(this.referenceId);
                    }
                }

                if (fclass != null)
                {
                    fclass.CreateVoidSubTransactionsForFItem(this, connInnUtils);
                    fclass.FolioStatus = (int)innConstants.RecordType.IsModifiedDatabase;//So that it the folio is saved the status will be changed to 'open'
                }
            }
        }

        //User name and modified date is used for routing purpose
        this.UserUpdateName = userName;
        this.UserUpdateDate = DateTime.Now;
        // A folio that is temporary or already modified keeps its status, so a pending insert is
        // not turned into an update.
        if (Parent.FolioStatus != (int)innConstants.RecordType.Temperory && Parent.FolioStatus != (int)innConstants.RecordType.IsModifiedDatabase)
        {
            Parent.FolioStatus = (int)innConstants.RecordType.IsModifiedDatabase;
        }
        //parent folio also should be marked as modified, so that for checkout use case, payment information is created.
    }



    #endregion

    /// <summary>
    /// Shallow copy with one deeper level. The subTransactions list is new and each child is a
    /// memberwise copy, but grandchild lists, Parent, bSummary and PaymentInformation stay shared
    /// with the original.
    /// </summary>
    public object Clone()
    {
        FolioItem objCloned;

        objCloned = new FolioItem(true, Parent);
        //Copying shallow copy and forming dep copy for subTransaction
        objCloned = (FolioItem)base.MemberwiseClone();

        objCloned.subTransactions = new List<FolioItem>();
        foreach (var item in subTransactions)
        {
            objCloned.subTransactions.Add((FolioItem)item.MemberwiseClone());
        }

        return objCloned;
    }

    /// <summary>
    /// This method changes the room id in the folio item object.
    /// </summary>
    /// <param name="roomId"></param>
    public void changeRoomIdOnFitem(int roomId, DateTime dtEffective, string roomNumber)
    {
        this.roomID = roomId;
        this.roomNumber = roomNumber;
        if (ledgerAccountName.Equals("Room Charge") ||
            ledgeraccounttypeid == (int)ledgerAccountType.incidentalCharges ||
            ledgeraccounttypeid == (int)ledgerAccountType.taxCategory)
        {
            this.dateEffective = dtEffective;
        }
        if (DirtyFlag != (int)innConstants.RecordType.Inserted && DirtyFlag != (int)innConstants.RecordType.Temperory)
        {
            DirtyFlag = (int)innConstants.RecordType.IsModifiedDatabase;
        }

        //recursively setting the new room number
        foreach (var item in subTransactions)
        {
            item.changeRoomIdOnFitem(roomId, dtEffective, roomNumber);
        }
    }

    /// <summary>
    /// Recursive over all levels. A null child list is skipped.
    /// </summary>
    public void setIsModifiedToFalseFItem()
    {
        this.isItemModified = false;
        if (this.subTransactions != null)
        {
            foreach (FolioItem fItem in subTransactions)
            {
                fItem.setIsModifiedToFalseFItem();
            }
        }
    }

    #region ENTITYCOUNT
    /// <summary>
    /// Stores a fresh Guid in the session under "itemEntityCount" and returns it, so it needs a
    /// current HTTP session.
    /// </summary>
    private Guid getNextEntityCount()
    {
        HttpContext.Current.Session["itemEntityCount"] = Guid.NewGuid();
        return (Guid)HttpContext.Current.Session["itemEntityCount"];
    }

    #endregion
    #endregion
}
}
