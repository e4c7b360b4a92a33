/*
 * Keeps a bounded history of snapshots from a serialize callback, with UndoIndex marking the
 * current one; Push appends a snapshot after dropping any entries past the index, and Undo and
 * Redo step the index and return the entry there. Push does nothing while undo/redo is off in
 * settings, after DisablePush until EnablePush, or while the run mode is one of those listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;

namespace DiagramDesigner.Infrastructure
{
    class UndoRedoList<T> : List<T>
    {
        private readonly int _maxSize;
        public int UndoIndex { get; private set; }
        private bool disabled;
        private Func<T> Serialize;
        /// <summary>
        /// Number of snapshots after the current one; e.g. Count 5 and UndoIndex 2 give 2.
        /// </summary>
        public int RedoIndex { get { return Count - UndoIndex - 1; } }

        CurrentRunMode[] runModes = new CurrentRunMode[]
        {
            CurrentRunMode.CR_RUN,
            CurrentRunMode.CR_RUNDEBUG,
            CurrentRunMode.CR_RUNSTEPINTO,
            CurrentRunMode.CR_RUNSTEPOVER,
            CurrentRunMode.CR_PAUSED
        };

        public UndoRedoList(int maxSize, Func<T> serialize) : base(maxSize + 1)
        {
            _maxSize = maxSize;
            this.Serialize = serialize;
        }

        public void Push()
        {
            if (Settings.Instance.SettingDisableUndoRedo) return;

            if (disabled) return;


            if (runModes.Contains(Variables.CurrentRunMode))
                return;

            // ++UndoIndex runs before the count is taken: with Count 5 and UndoIndex 1, entries 2
            // to 4 are removed and the current snapshot stays at index 1.
            if (UndoIndex < Count - 1)
                RemoveRange(++UndoIndex, Count - UndoIndex);

            Add(Serialize());
            UndoIndex = Count - 1;

            // Once the size goes over maxSize, the oldest snapshot is dropped, and UndoIndex moves
            // down with the entries so it still marks the last one.
            if (Count > _maxSize) { RemoveAt(0); UndoIndex--; }
        }

        public T Undo()
        {
            return this[--UndoIndex];
        }

        public T Redo()
        {
            return this[++UndoIndex];
        }

        public void DisablePush()
        {
            disabled = true;
            
        }

        public void EnablePush()
        {
            disabled=false;
        }

        public bool IsDisabled => disabled;
    }
}
