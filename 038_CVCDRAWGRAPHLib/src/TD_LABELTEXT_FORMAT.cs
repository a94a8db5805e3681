/*
 * Names five label text formats: STANDARD is 0 and DOUBLE_1 to DOUBLE_4 are 1 to 4.
 */
namespace CVCDRAWGRAPHLib
{
    public enum TD_LABELTEXT_FORMAT
    {
        LABELTEXTFORMATDOUBLE_1 = 1,
        LABELTEXTFORMATDOUBLE_2 = 2,
        LABELTEXTFORMATDOUBLE_3 = 3,
        LABELTEXTFORMATDOUBLE_4 = 4,
        LABELTEXTFORMATSTANDARD = 0
    }
}
