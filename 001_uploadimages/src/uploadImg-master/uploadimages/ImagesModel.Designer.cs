using System;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace UploadImages
{
    public class Entities : ObjectContext
    {
        private ObjectQuery<images> _images;

        public Entities() : base("name=Entities", "Entities")
        {
        }

        public Entities(string connectionString) : base(connectionString, "Entities")
        {
        }

        public Entities(EntityConnection connection) : base(connection, "Entities")
        {
        }

        public ObjectQuery<images> images
        {
            get
            {
                if (_images == null)
                {
                    _images = CreateQuery<images>("[images]");
                }
                return _images;
            }
        }

        public void AddToimages(images images)
        {
            AddObject("images", images);
        }
    }

    [Serializable]
    [EdmEntityType(NamespaceName = "images_dbModel", Name = "images")]
    [DataContract(IsReference = true)]
    public class images : EntityObject
    {
        private byte[] _data;

        public static images Createimages(byte[] data, long id, string name)
        {
            var images = new images();
            images.data = data;
            images.id = id;
            images.name = name;
            return images;
        }

        [EdmScalarPropertyAttribute(IsNullable = false)]
        [DataMemberAttribute()]
        public byte[] data
        {
            get
            {
                return StructuralObject.GetValidValue(_data);
            }
            set
            {
                ReportPropertyChanging("data");
                _data = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("data");
            }
        }

        private long _id;

        [EdmScalarPropertyAttribute(EntityKeyProperty = true, IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.Int64 id
        {
            get
            {
                return _id;
            }
            set
            {
                this.ReportPropertyChanging("id");
                this._id = StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("id");
            }
        }

        private string _name;

        [EdmScalarPropertyAttribute(IsNullable = false)]
        [DataMemberAttribute()]
        public global::System.String name
        {
            get
            {
                return _name;
            }
            set
            {
                ReportPropertyChanging("name");
                _name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("name");
            }
        }
    }
}
