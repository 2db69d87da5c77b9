namespace UploadImages
{
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Core.Objects.DataClasses;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;  // Required for EditorBrowsable Attribute
    using System.Runtime.Serialization; // Required for DataContract Attribute
    using System;  // Required for Serializable Attribute

    /// <summary>
    /// There are no comments for ImagesDbEntities2 in the schema.
    /// </summary>
    public partial  class ImagesDbEntities2 : ObjectContext
    {
        #region Constructors

        /// <summary>
        /// Initializes a new ImagesDbEntities2 object using the connection string found in the 'ImagesDbEntities2' section of the application configuration file.
        /// </summary>
        public ImagesDbEntities2() : 
                base("name=ImagesDbEntities2", "ImagesDbEntities2")
        {
            this.OnContextCreated();
        }

        /// <summary>
        /// Initialize a new ImagesDbEntities2 object.
        /// </summary>
        public ImagesDbEntities2(string connectionString) : 
                base(connectionString, "ImagesDbEntities2")
        {
            this.OnContextCreated();
        }

        /// <summary>
        /// Initialize a new ImagesDbEntities2 object.
        /// </summary>
        public ImagesDbEntities2(EntityConnection connection) : 
                base(connection, "ImagesDbEntities2")
        {
            this.OnContextCreated();
        }

        #endregion

        #region Partial Methods

        partial void OnContextCreated();

        #endregion

        #region ObjectSet Properties

        /// <summary>
        /// There are no comments for images in the schema.
        /// </summary>
        public ObjectQuery<images> images
        {
            get
            {
                if ((this._images == null))
                {
                    this._images = base.CreateQuery<images>("[images]");
                }
                return this._images;
            }
        }
        private ObjectQuery<images> _images;

        #endregion
        #region AddTo Methods

        /// <summary>
        /// Deprecated Method for adding a new object to the images EntitySet. Consider using the .Add method of the associated ObjectSet&lt;T&gt; property instead.
        /// </summary>
        public  void AddToimages(images images)
        {
            base.AddObject("images", images);
        }

        #endregion
    }

    /// <summary>
    /// There are no comments for images_dbModel.images in the schema.
    /// </summary>
    /// <KeyProperties>
    /// id
    /// </KeyProperties>
    [EdmEntityTypeAttribute(NamespaceName="images_dbModel", Name="images")]
    [Serializable()]
    [DataContractAttribute(IsReference=true)]
    public partial class images : EntityObject
    {
        #region Factory Method

        /// <summary>
        /// Create a new images object.
        /// </summary>
        /// <param name="id">Initial value of the id property.</param>
        /// <param name="name">Initial value of the name property.</param>
        /// <param name="type">Initial value of the type property.</param>
        /// <param name="data">Initial value of the data property.</param>
        public static images Createimages(byte[] data, long id, string name, string type)
        {
            images images = new images();
            images.data = data;
            images.id = id;
            images.name = name;
            images.type = type;
            return images;
        }

        #endregion
        #region Primitive Properties

        /// <summary>
        /// There are no comments for Property data in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public byte[] data
        {
            get
            {
                return StructuralObject.GetValidValue(_data);
            }
            set
            {
                this.ReportPropertyChanging("data");
                _data = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("data");
            }
        }
        private byte[] _data;
	
        /// <summary>
        /// There are no comments for Property id in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public long id
        {
            get
            {
                return _id;
            }
            set
            {
                this.ReportPropertyChanging("id");
                _id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("id");
            }
        }
        private long _id;
		
        /// <summary>
        /// There are no comments for Property name in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                this.ReportPropertyChanging("name");
                _name = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("name");
            }
        }
        private string _name;
	
        /// <summary>
        /// There are no comments for Property type in the schema.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                this.ReportPropertyChanging("type");
                _type = StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("type");
            }
        }
        private string _type;

        #endregion
    
    }
}
