namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Option values stored in the property and document tables, grouped by the screen that sets
    /// them.
    /// </summary>
    public static class InnCenterEnums
    {
        public static class PPMS
        {
            /// <summary>
            /// property.UseRoomNumbers: which room number goes to the interfaces (PBX, POS, keys).
            /// 0 sends the internal room ID.
            /// </summary>
            public enum UseRoomNumbers
            {
                None = 0,
                UseRoomNumber = 1,
                UseInterfaceMappingValue = 2
            }
        }

        public static class Document
        {
            /// <summary>
            /// Document entity (category) of the communication templates.
            /// </summary>
            public enum CommunicationsTemplates
            {
                DOCUMENT_CATEGORY_DF = 1
            }
        }

        public static class AutoMail
        {
            public enum AutomaticallySendEmailTypes
            {
                TYPE_AUTO_EMAIL = 1
            }
        }
    }

    /// <summary>
    /// The UseRoomNumbers option as the room-list messages name it.
    /// </summary>
    public enum RoomConfigurationType
    {
        INTERFACE_MAPPING_DEPRECATED = InnCenterEnums.PPMS.UseRoomNumbers.None,
        ROOM_NUMBER = InnCenterEnums.PPMS.UseRoomNumbers.UseRoomNumber,
        INTERFACE_MAPPING_JSON = InnCenterEnums.PPMS.UseRoomNumbers.UseInterfaceMappingValue
    }

    /// <summary>
    /// Document entity and active flag of the confirmation e-mails, the same documents the
    /// scheduler reads.
    /// </summary>
    public enum DocumentType
    {
        EMAIL = InnCenterEnums.Document.CommunicationsTemplates.DOCUMENT_CATEGORY_DF
    }

    public enum DocType
    {
        MESSAGES = InnCenterEnums.AutoMail.AutomaticallySendEmailTypes.TYPE_AUTO_EMAIL
    }

    /// <summary>
    /// Interface of an interface mapping.
    /// </summary>
    public enum InterfaceMapTypes
    {
        PMS = 13
    }

    /// <summary>
    /// What an interface mapping maps.
    /// </summary>
    public enum RoomMappingTypes
    {
        ROOMS = 5
    }

    /// <summary>
    /// Add-on (package component) calculation methods beyond innConstants.CalculationMethod.
    /// </summary>
    public enum CalculationMethodTypes
    {
        FMC = 13,
        UC = 14
    }

    /// <summary>
    /// Tables returned by get_package_details: the header, the package rates and the components
    /// (service charges).
    /// </summary>
    public enum PackageQueryTableIndices
    {
        SERVICECHARGES = 2
    }
}
