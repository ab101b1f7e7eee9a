/*
 * Keeps the editable list of description sections for the session's room class and moves it
 * between database rows, SectionItems objects and a Repeater. GetSectionItems loads rows through
 * SectionItemsQueries, adding one default section when none exist, and converts them into
 * arrSectionItems. The page then edits that list with AddSectionItems, GetSelectedSectionItem and
 * DeleteSectionItem, shows it with BindGrid and writes it back with SaveSectionItems. currentTable
 * first holds the loaded result and later serves as the Repeater's data source, so BindGrid
 * depends on the column layout that GetSectionItems gave it. GetSectionItems must run before
 * SaveSectionItems, because it creates the query object the save uses.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Microsoft.ApplicationBlocks.Data;
namespace zenraLix.innUtilsV2
{
    public class SectionDescription : innUtilBase, ICloneable
    {
        /// <summary>
        /// Shared working variable for FillSectionItem, AddSectionItems and GetSelectedSectionItem,
        /// holding whichever item one of them handled last.
        /// </summary>
        private SectionItems objSectionItems;
        /// <summary>
        /// Created by GetSectionItems and kept for SaveSectionItems, so it stays null until
        /// GetSectionItems has run.
        /// </summary>
        private SectionItemsQueries objSectionItemsQueries;
        /// <summary>
        /// The working list that all edits apply to; deleted sections stay in it with active set to
        /// 3, so the save still sends them.
        /// </summary>
        private ArrayList m_ArrSectionItems;
        private DataTable m_CurrentTable;
        /// <summary>
        /// Reachable both as a public field and through refreshSectionItems; both read and write
        /// the same value.
        /// </summary>
        public bool m_RefreshSectionItems = false;
        public ArrayList arrSectionItems
        {
            get
            {
                return m_ArrSectionItems;
            }
            set
            {
                m_ArrSectionItems = value;
            }
        }
        public DataTable currentTable
        {
            get
            {
                return m_CurrentTable;
            }
            set
            {
                m_CurrentTable = value;
            }
        }
        public bool refreshSectionItems
        {
            get
            {
                return m_RefreshSectionItems;
            }
            set
            {
                m_RefreshSectionItems = value;
            }
        }

        //--------------------------------------------
        public void GetSectionItems(SqlConnection p_ConnInnUtils)
        {
            objSectionItemsQueries = new SectionItemsQueries(p_ConnInnUtils);
            // Looks up sections for the session's room class, passing the RoomClass reference type
            // as its integer value.
            currentTable = objSectionItemsQueries.GetSectionItems(SessionData.RoomClassID, Convert.ToInt32(innConstants.ReferenceTypes.RoomClass));
            // With no stored sections, a single default "Description" section is built so the list
            // and the grid always have at least one entry; its ActionFlag of -1 is the same value
            // AddSectionItems gives the sections it creates.
            if (currentTable.Rows.Count <= 0)
            {
                currentTable.Clear();
                // NewRow uses the schema returned by the query, so every column named below must
                // exist in that result; width, height and sort order stay null, and
                // FillSectionItem skips them.
                DataRow dr = currentTable.NewRow();
                dr["SectionID"] = "1";
                dr["ReferenceTypeID"] = innConstants.ReferenceTypes.RoomClass;
                dr["ReferenceID"] = SessionData.RoomClassID;
                dr["SectionName"] = "Description";
                dr["SectionDetails"] = "Details";
                dr["IsSystem"] = true;
                dr["Active"] = "1";
                dr["ShowInBookingEngine"] = true;
                dr["ShowInBookingEngineAs"] = "1";
                dr["ActionFlag"] = "-1";
                dr["IsPolicy"] = false;
                currentTable.Rows.Add(dr);
            }
            FillSectionItem();
        }
        public void FillSectionItem()
        {
            // If the table has no rows, arrSectionItems is left as it was, which may be null.
            if (currentTable.Rows.Count > 0)
            {
                arrSectionItems = new ArrayList();
                foreach (DataRow dr in currentTable.Rows)
                {
                    objSectionItems = new SectionItems();
                    objSectionItems.sectionID = Convert.ToInt32(dr["SectionID"]);
                    objSectionItems.referenceTypeID = Convert.ToInt32(dr["ReferenceTypeID"]);
                    objSectionItems.referenceID = Convert.ToInt32(dr["ReferenceID"]);
                    objSectionItems.sectionName = dr["SectionName"].ToString();
                    objSectionItems.sectionDetails = dr["SectionDetails"].ToString();
                    objSectionItems.isSystem = Convert.ToBoolean(dr["IsSystem"]);
                    objSectionItems.active = Convert.ToInt32(dr["Active"]);
                    // showInBookingEngineAs is read only when ShowInBookingEngine is not null;
                    // otherwise both keep the new item's defaults, false and 0.
                    if (dr["ShowInBookingEngine"] != DBNull.Value)
                    {
                        objSectionItems.showInBookingEngine = Convert.ToBoolean(dr["ShowInBookingEngine"]);
                        if (dr["ShowInBookingEngineAs"] != DBNull.Value)
                        {
                            objSectionItems.showInBookingEngineAs = Convert.ToInt32(dr["ShowInBookingEngineAs"]);
                        }
                    }
                    // The row's ActionFlag replaces this 1 further down, so the value from the row
                    // is the one kept.
                    objSectionItems.actionFlag = 1;
                    objSectionItems.userInserted = SessionData.UserID;
                    objSectionItems.userUpdated = SessionData.UserID;
                    // A null width, height or sort order stays 0, and SaveSectionItems sends 0
                    // back to the database as null.
                    if (dr["SectionWidth"] != DBNull.Value)
                    {
                        objSectionItems.sectionWidth = Convert.ToInt32(dr["SectionWidth"]);
                    }
                    if (dr["SectionHeight"] != DBNull.Value)
                    {
                        objSectionItems.sectionHeight = Convert.ToInt32(dr["SectionHeight"]);
                    }
                    if (dr["SortOrder"] != DBNull.Value)
                    {
                        objSectionItems.sortOrder = Convert.ToInt32(dr["SortOrder"]);
                    }
                    objSectionItems.actionFlag = Convert.ToInt32(dr["ActionFlag"]);
                    // A null IsPolicy counts as false; the null test runs first, so
                    // Convert.ToBoolean never receives DBNull.
                    objSectionItems.isPolicy = (!dr["IsPolicy"].Equals((DBNull.Value)) && (Convert.ToBoolean(dr["IsPolicy"])));
                    arrSectionItems.Add(objSectionItems);
                }
            }
        }
        //--------------------------------------------
        public void BindGrid(Repeater rptSectionItems)
        {
            // The loaded rows are discarded and the same table is refilled from the list so the
            // Repeater shows the current edits; only four columns are filled and the rest keep
            // their defaults.
            currentTable.Clear();

            foreach (SectionItems objSectionItems in arrSectionItems)
            {
                // Sections marked deleted (active 3) are hidden here but stay in the list so they
                // are still saved.
                if (objSectionItems.active != 3)
                {
                    DataRow dr = currentTable.NewRow();
                    dr["SectionID"] = objSectionItems.sectionID;
                    // The suffix is for display only: "Cancellation" shows as "Cancellation
                    // (Policy)" while the stored sectionName is unchanged.
                    if (objSectionItems.isPolicy)
                    {
                        dr["SectionName"] = objSectionItems.sectionName + " (Policy)";
                    }
                    else
                    {
                        dr["SectionName"] = objSectionItems.sectionName;
                    }

                    dr["SectionDetails"] = objSectionItems.sectionDetails;
                    dr["IsSystem"] = objSectionItems.isSystem;
                    currentTable.Rows.Add(dr);
                }
            }

            rptSectionItems.DataSource = currentTable;
            rptSectionItems.DataBind();
        }
        //--------------------------------------------
        public void AddSectionItems()
        {

            // The new ID is one above the ID of the last list entry, so a last ID of 4 gives 5;
            // IDs stay unique only if that entry holds the highest ID. An empty list makes the
            // index -1 and throws.
            SectionItems objSectionItemsTemp = arrSectionItems[arrSectionItems.Count - 1] as SectionItems;
            objSectionItems = new SectionItems();
            objSectionItems.sectionID = objSectionItemsTemp.sectionID + 1;
            // referenceID is left at 0 here; SaveSectionItems sets it on every item before
            // writing.
            objSectionItems.referenceTypeID = Convert.ToInt32(innConstants.ReferenceTypes.RoomClass);
            objSectionItems.sectionName = "Section Title";
            objSectionItems.sectionDetails = "Section Detail";
            objSectionItems.isSystem = false;
            objSectionItems.active = 1;
            objSectionItems.actionFlag = 1;
            objSectionItems.userInserted = SessionData.UserID;
            objSectionItems.userUpdated = SessionData.UserID;
            // This replaces the 1 set above, so new sections carry actionFlag -1.
            objSectionItems.actionFlag = -1;
            arrSectionItems.Add(objSectionItems);
        }
        //--------------------------------------------
        public SectionItems GetSelectedSectionItem(int pSectionID)
        {
            foreach (SectionItems tmpSectionItem1 in arrSectionItems)
            {
                if (tmpSectionItem1.sectionID == pSectionID)
                {
                    objSectionItems = tmpSectionItem1;
                    break;
                }
            }
            return objSectionItems;
        }
        //--------------------------------------------
        public void DeleteSectionItem(int pSectionID)
        {
            foreach (SectionItems tmpSectionItem1 in arrSectionItems)
            {
                if (tmpSectionItem1.sectionID == pSectionID)
                {
                    // Deletion only marks the item: active becomes 3 and actionFlag doubles, so -1
                    // becomes -2 and 1 becomes 2; only the first item with a matching ID is
                    // changed.
                    tmpSectionItem1.active = 3;
                    tmpSectionItem1.actionFlag = tmpSectionItem1.actionFlag + tmpSectionItem1.actionFlag;
                    break;
                }
            }
        }
        //--------------------------------------------
        public void SaveSectionItems(int referenceID, SqlCommand cmdRoomClassDesc)
        {
            // Writes the whole list, including items marked deleted, through the command the
            // caller supplies.
            objSectionItemsQueries.SaveSectionItems(referenceID, arrSectionItems, cmdRoomClassDesc);
        }

        public object Clone()
        {
            // The copy holds copies of the sections, so editing them leaves this object as it is.
            SectionDescription objCloned = (SectionDescription)this.MemberwiseClone();
            // MemberwiseClone leaves currentTable and the query object shared with the original;
            // only the list and its items are copied.
            if (arrSectionItems != null)
            {
                objCloned.arrSectionItems = new ArrayList();
                foreach (SectionItems item in arrSectionItems)
                {
                    objCloned.arrSectionItems.Add(item.Clone());
                }
            }
            return objCloned;
        }
    }
}
