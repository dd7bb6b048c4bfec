/*
 * Wraps a key delegate and passes each character to it; the bool the delegate returns is dropped.
 */
namespace Annotate
{
    public class KeyHandler
    {
        KeyInputHandler handler;
        
        public KeyHandler(KeyInputHandler handler)
        {
            this.handler = handler;
        }

        public void HandleKey(char keychar)
        {
            this.handler(keychar);
        }
    }
}
