/*
 * Wraps a TextHandler delegate and forwards each text to it.
 */
namespace Annotate
{
    /// <summary>
    /// Handler for text input events.
    /// </summary>
    public class TextInputHandler
    {
        private TextHandler handler;
        public TextInputHandler(TextHandler handler)
        {
            this.handler = handler;
        }

        public void HandleText(string text)
        {
            // A null delegate passed to the constructor makes this call throw.
            this.handler.Invoke(text);
        }
    }
}
