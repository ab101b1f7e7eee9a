/*
 * Holds one section's values as plain properties that match the columns SectionDescription reads
 * from loaded rows and the parameters SectionItemsQueries sends when saving. Every property stores
 * and returns its field with no checks. The meaning of values such as active 3, which
 * SectionDescription uses to mark a deletion, and a zero width, height or sort order, which is
 * saved as a database null, comes from those callers. Clone returns a field-by-field copy.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace zenraLix.innUtilsV2
{
    public class SectionItems :  ICloneable
    {

        private int m_SectionID;
        private int m_ReferenceTypeID;
        private int m_ReferenceID;
        private string m_SectionName = String.Empty;
        private string m_SectionDetails = String.Empty;
        /// <summary>
        /// New items count as system sections unless isSystem is set otherwise.
        /// </summary>
        private bool m_IsSystem = true;
        /// <summary>
        /// SectionDescription sets 3 to mark a section deleted and hides such sections in the grid;
        /// new sections use 1, and loaded ones take the row's value.
        /// </summary>
        private int m_Active;
        private bool m_ShowInBookingEngine;
        /// <summary>
        /// Sent to the database only when showInBookingEngine is true; otherwise null is sent.
        /// </summary>
        private int m_ShowInBookingEngineAs;
        private int m_UserInsert;
        private DateTime m_InsertedDate;
        private int m_UserUpdated;
        private DateTime m_UpdatedDate;
        /// <summary>
        /// Taken from the loaded row, set to -1 for sections added in SectionDescription, and
        /// doubled when a section is deleted.
        /// </summary>
        private int m_ActionFlag;
        /// <summary>
        /// Width, height and sort order use 0 for a missing value: a null column leaves them at 0,
        /// and a 0 is saved as null.
        /// </summary>
        private int m_SectionWidth;
        private int m_SectionHeight;
        private int m_SortOrder;
        /// <summary>
        /// False when the loaded IsPolicy column is null; when true, the grid shows the name with a
        /// " (Policy)" suffix.
        /// </summary>
        private bool m_IsPolicy;

        public int sectionID
        {
            get
            {
                return m_SectionID;
            }
            set
            {
                m_SectionID = value;
            }
        }
        public int referenceTypeID
        {
            get
            {
                return m_ReferenceTypeID;
            }
            set
            {
                m_ReferenceTypeID = value;
            }
        }
        public int referenceID
        {
            get
            {
                return m_ReferenceID;
            }
            set
            {
                m_ReferenceID = value;
            }
        }
        //--------------------------
        public String sectionName
        {
            get
            {
                return m_SectionName;
            }
            set
            {
                m_SectionName = value;
            }
        }
        public String sectionDetails
        {
            get
            {
                return m_SectionDetails;
            }
            set
            {
                m_SectionDetails = value;
            }
        }
        public bool isSystem
        {
            get
            {
                return m_IsSystem;
            }
            set
            {
                m_IsSystem = value;
            }
        }
        public int active
        {
            get
            {
                return m_Active;
            }
            set
            {
                m_Active = value;
            }
        }
        public bool showInBookingEngine
        {
            get
            {
                return m_ShowInBookingEngine;
            }
            set
            {
                m_ShowInBookingEngine = value;
            }
        }
        public int showInBookingEngineAs
        {
            get
            {
                return m_ShowInBookingEngineAs;
            }
            set
            {
                m_ShowInBookingEngineAs = value;
            }
        }
        public int userInserted
        {
            get
            {
                return m_UserInsert;
            }
            set
            {
                m_UserInsert = value;
            }
        }
        public DateTime insertedDate
        {
            get
            {
                return m_InsertedDate;
            }
            set
            {
                m_InsertedDate = value;
            }
        }
        public int userUpdated
        {
            get
            {
                return m_UserUpdated;
            }
            set
            {
                m_UserUpdated = value;
            }
        }
        public DateTime updatedDate
        {
            get
            {
                return m_UpdatedDate;
            }
            set
            {
                m_UpdatedDate = value;
            }
        }
        public int actionFlag
        {
            get
            {
                return m_ActionFlag;
            }
            set
            {
                m_ActionFlag = value;
            }
        }
        public int sectionWidth
        {
            get
            {
                return m_SectionWidth;
            }
            set
            {
                m_SectionWidth = value;
            }
        }
        public int sectionHeight
        {
            get
            {
                return m_SectionHeight;
            }
            set
            {
                m_SectionHeight = value;
            }
        }
        public int sortOrder
        {
            get
            {
                return m_SortOrder;
            }
            set
            {
                m_SortOrder = value;
            }
        }
        public bool isPolicy
        {
            get
            {
                return m_IsPolicy;
            }
            set
            {
                m_IsPolicy = value;
            }
        }
        /// <summary>
        /// A shallow copy is enough: every field is a value type or an immutable string, so
        /// changing the copy does not change the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
