/*
 * Holds the name, description and private flag of an album to create; GarnolioAlbum turns these
 * three values into the form fields of its album request.
 */
namespace EvmeLio 
{
    public class AlbumInfo 
    {
        #region Properties

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Private { get; set; }

        #endregion

        #region Constructors

        public AlbumInfo(string name, string description, bool @private)
        {
            Name = name;
            Description = description;
            Private = @private;
        }

        #endregion
    }
}
