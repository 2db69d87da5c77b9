using System;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Core.Objects.DataClasses;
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

    public partial class images : EntityObject
    {
        public static images Createimages(byte[] data, long id, string name)
        {
            var images = new images();
            images.data = data;
            images.id = id;
            images.name = name;
            return images;
        }
    }
}
