/*
 * Gives IListLevel value equality over the native address and declares the abstract accessors its
 * properties forward to. Equal wrappers share the same __Instance and therefore the same hash
 * code.
 */
namespace GarroNo
{
    using System;
    using System.Security;

    public unsafe abstract partial class IListLevel : IDisposable
    {
        /// <summary>
        /// ReferenceEquals avoids re-entering this operator, which plain == on the operands would
        /// do.
        /// </summary>
        public static bool operator==(IListLevel obj1, IListLevel obj2)
        {
            // Check if both references are null.
            if (ReferenceEquals(obj1, null) && ReferenceEquals(obj2, null))
            {
                return true;
            }
            // If only one reference is null, the instances are unequal.
            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
            {
                return false;
            }
            // Two distinct wrapper objects over the same native address compare equal here.
            return obj1.__Instance == obj2.__Instance;
        }

        public static bool operator!=(IListLevel obj1, IListLevel obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Rejects null and non-IListLevel objects, then uses ==, so Equals and the operators
        /// agree.
        /// </summary>
        public unsafe override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var result = obj as IListLevel;
            return result != null && result == this;
        }

        /// <summary>
        /// Consistent with ==: equal wrappers have equal __Instance values and therefore equal
        /// hashes.
        /// </summary>
        public unsafe override int GetHashCode()
        {
            return __Instance.GetHashCode();
        }

        public abstract GarroNo.IEngine GetApplication();

        public abstract int GetLevelIndex();

        public abstract NumberingStyleEnum GetNumberingStyle();

        public abstract void PutNumberingStyle(NumberingStyleEnum Value);

        public abstract int GetStartNumber();

        public abstract void PutStartNumber(int Value);

        public abstract string GetBulletSymbol();

        public abstract void PutBulletSymbol(string Value);

        public abstract int GetRestartNumberingOnUpperListLevelOccurrence();

        public abstract void PutRestartNumberingOnUpperListLevelOccurrence(int Value);

        public abstract string GetTemplateText();

        public abstract void PutTemplateText(string Value);
    }
}
