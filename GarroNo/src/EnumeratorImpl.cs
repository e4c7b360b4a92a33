/*
 * Adapts an IIterable collection to index-based enumeration: MoveNext moves a cursor from -1 up to
 * GetCount()-1, and GetCurrent returns Item at that cursor only while the last MoveNext succeeded.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GarroNo
{
    internal class EnumeratorImpl<ItemType> : IEnumerator
    {
        private readonly IIterable<ItemType> _collection;
        private int _currentIndex;
        private bool _positionValid;

        internal unsafe EnumeratorImpl(IIterable<ItemType> collection) : base(null, false)
        {
            _collection = collection;
            // Starting before index 0 lets the first MoveNext land on item 0.
            _currentIndex = -1;
            _positionValid = false;
        }

        public override object GetCurrent()
        {
            if (!_positionValid)
            {
                throw new InvalidOperationException("Not properly positioned");
            }
            return _collection.Item(_currentIndex);
        }

        public override bool MoveNext()
        {
            int count = _collection.GetCount();
            // The count is read again on each call. With count 3 the index goes 0, 1, 2, then the
            // fourth call returns false and leaves it at 2; with count 0 the first call fails.
            if (_currentIndex < count-1)
            {
                _currentIndex++;
                _positionValid = true;
                return true;
            }
            else
            {
                _positionValid = false;
                return false;
            }
        }

        public override void Reset()
        {
            _currentIndex = -1;
            _positionValid = false;
        }
    }
}
