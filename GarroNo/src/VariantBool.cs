/*
 * Maps bool to the VARIANT_BOOL values -1 and 0; reading back, any nonzero short, such as 1,
 * counts as true.
 */
namespace GarroNo
{
    public static class VariantBool
    {
        public const short VariantFalse = 0;
        public const short VariantTrue  = -1;

        public static short BoolToVBool(bool value)
        {
            return (value) ? VariantTrue : VariantFalse;
        }

        public static bool VBoolToBool(short value)
        {
            return (value != VariantFalse);
        }
    }
}
