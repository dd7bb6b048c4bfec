/*
 * Holds undo actions in last-in, first-out order; each Undo pops the newest action and runs its
 * delegate.
 */
using System.Collections.Generic;

namespace Annotate.Core
{
    public class UndoStack
    {
        private readonly Stack<UndoAction> actions = new Stack<UndoAction>();

        public void PushAction(UndoAction undoAction)
        {
            actions.Push(undoAction);
        }

        public void Undo()
        {
            // Undo on an empty stack does nothing.
            if(actions.Count == 0)
                return;

            // The action is popped before it runs, so it is gone even if its delegate throws.
            UndoAction action = actions.Pop();
            action.Undo();
        }

        public void Clear()
        {
            actions.Clear();
        }
    }

    public class UndoAction
    {
        readonly Util.Action undo;

        public UndoAction(Util.Action undo)
        {
            this.undo = undo;
        }

        public void Undo()
        {
            undo();
        }
    }
}
