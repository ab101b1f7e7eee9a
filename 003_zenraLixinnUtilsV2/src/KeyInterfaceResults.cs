#pragma warning disable 1591

namespace zenraLix.innUtilsV2 {
    
    
    /// <remarks/>
    public enum KeyLinkResults {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        No_Key_Interface_Found,
        
        /// <remarks/>
        Bad_Link_Request,
        
        /// <remarks/>
        Unknown_Error,
        
        /// <remarks/>
        System_Found_But_Unavailable,
    }
    
    /// <remarks/>
    public enum KeyCreationResults {
        
        /// <remarks/>
        Success,
        
        /// <remarks/>
        Encoder_Hardware_Error,
        
        /// <remarks/>
        Invalid_Field_Data,
        
        /// <remarks/>
        Required_Field_Data_Missing,
        
        /// <remarks/>
        Encoder_Timeout,
        
        /// <remarks/>
        Invalid_Encoder_Number,
        
        /// <remarks/>
        Illegal_Command,
        
        /// <remarks/>
        Encoder_Busy,
        
        /// <remarks/>
        Not_Linked,
        
        /// <remarks/>
        Bad_Invalid_Media,
        
        /// <remarks/>
        Invalid_Password,
        
        /// <remarks/>
        User_not_authorized,
        
        /// <remarks/>
        Transaction_Aborted,
        
        /// <remarks/>
        Communication_Failure,
        
        /// <remarks/>
        Room_Status_Error,
        
        /// <remarks/>
        Key_System_Software_Error,
    }
}

#pragma warning restore 1591
