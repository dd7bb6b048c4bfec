#pragma warning disable 1591

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class Config {
    
    private bool showThumbnailPreviewField;

    private ConfigMIB mIBField;

    private ConfigCard[] cardsField;
    
    private decimal versionField;
    
    public bool ShowThumbnailPreview {
        get {
            return this.showThumbnailPreviewField;
        }
        set {
            this.showThumbnailPreviewField = value;
        }
    }
    
    public ConfigMIB MIB {
        get {
            return this.mIBField;
        }
        set {
            this.mIBField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("Card", IsNullable=false)]
    public ConfigCard[] Cards {
        get {
            return this.cardsField;
        }
        set {
            this.cardsField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public decimal version {
        get {
            return this.versionField;
        }
        set {
            this.versionField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ConfigMIB {
    
    private byte receivedCounterField;
    
    public byte ReceivedCounter {
        get {
            return this.receivedCounterField;
        }
        set {
            this.receivedCounterField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ConfigCard {
    
    private string uploadKeyField;
    
    private string downsyncKeyField;
    
    private ushort transferModeField;
    
    private uint transferModeTimestampField;
    
    private ConfigCardMedia[] mediaTypesField;
    
    private string macAddressField;
    
    public string UploadKey {
        get {
            return this.uploadKeyField;
        }
        set {
            this.uploadKeyField = value;
        }
    }
    
    public string DownsyncKey {
        get {
            return this.downsyncKeyField;
        }
        set {
            this.downsyncKeyField = value;
        }
    }
    
    public ushort TransferMode {
        get {
            return this.transferModeField;
        }
        set {
            this.transferModeField = value;
        }
    }
    
    public uint TransferModeTimestamp {
        get {
            return this.transferModeTimestampField;
        }
        set {
            this.transferModeTimestampField = value;
        }
    }
    
    [System.Xml.Serialization.XmlArrayItemAttribute("Media", IsNullable=false)]
    public ConfigCardMedia[] MediaTypes {
        get {
            return this.mediaTypesField;
        }
        set {
            this.mediaTypesField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string MacAddress {
        get {
            return this.macAddressField;
        }
        set {
            this.macAddressField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class ConfigCardMedia {
    
    private string folderField;
    
    private byte addDateField;
    
    private byte dateTypeField;
    
    private object customDateFormatField;
    
    private byte typeField;
    
    public string Folder {
        get {
            return this.folderField;
        }
        set {
            this.folderField = value;
        }
    }
    
    public byte AddDate {
        get {
            return this.addDateField;
        }
        set {
            this.addDateField = value;
        }
    }
    
    public byte DateType {
        get {
            return this.dateTypeField;
        }
        set {
            this.dateTypeField = value;
        }
    }
    
    public object CustomDateFormat {
        get {
            return this.customDateFormatField;
        }
        set {
            this.customDateFormatField = value;
        }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute()]
    public byte Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
        }
    }
}
