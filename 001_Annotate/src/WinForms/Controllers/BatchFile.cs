/*
 * Binds one picture location to a BatchController so that Annotate opens that location for
 * annotation.
 */
using Annotate.Core;

namespace Annotate.WinForms.Controllers
{
    public class BatchFile : IBatchFile
    {
        private readonly string pictureLocation;
        private readonly BatchController controller;

        public BatchFile(string pictureLocation, BatchController controller)
        {
            this.pictureLocation = pictureLocation;
            this.controller = controller;
        }        

        public void Annotate()
        {
            controller.AnnotateFile(pictureLocation);
        }
    }
}
