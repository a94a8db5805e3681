/*
 * Names the status codes as an int enum. CVC_E_OK is 0, and the other 47 members take each value
 * from 1 to 0x2f once, so the 48 members cover 0 through 47 with no gaps and no duplicates.
 * Members are listed alphabetically rather than by value, and their values mix hex and decimal.
 * For example, casting the int 25 gives CVC_E_DIVISIONBYZERO (0x19). An int outside 0–47 casts to
 * an unnamed value, for which Enum.IsDefined returns false.
 */
namespace CVCDRAWGRAPHLib
{
    public enum ErrorCode
    {
        CVC_E_ACCESS = 0x2d,
        CVC_E_BOARDSELECT = 9,
        CVC_E_BUSY = 0x12,
        CVC_E_DIVISIONBYZERO = 0x19,
        CVC_E_ERROR = 1,
        CVC_E_FILEIO = 3,
        CVC_E_GRABABORTED = 20,
        CVC_E_INVALIDCAMERAPORT = 8,
        CVC_E_INVALIDCOLORMODEL = 0x1b,
        CVC_E_INVALIDDATATYPE = 0x1c,
        CVC_E_INVALIDDIMENSION = 0x1a,
        CVC_E_INVALIDPLANE = 6,
        CVC_E_INVALIDPORT = 13,
        CVC_E_INVALIDTRIGGERMODE = 10,
        CVC_E_LINE2D_HORIZONTAL = 0x25,
        CVC_E_LINE2D_UNDEFINED = 0x27,
        CVC_E_LINE2D_VERTICAL = 0x24,
        CVC_E_LINEAR_ONLY = 0x18,
        CVC_E_MEMORY = 5,
        CVC_E_NOANGLE = 0x1f,
        CVC_E_NOARGUMENT = 0x26,
        CVC_E_NOCIRCLE = 0x2c,
        CVC_E_NOCLIPPING = 0x29,
        CVC_E_NOIMAGE = 0x10,
        CVC_E_NOINTERSECTION = 40,
        CVC_E_NOLINE2D = 0x21,
        CVC_E_NOINTERFACE = 0x11,
        CVC_E_NOPIXELLIST = 0x15,
        CVC_E_NOTENOUGHDATA = 0x16,
        CVC_E_NOTENOUGHLINES = 0x2a,
        CVC_E_NOTPRESENT = 0x2e,
        CVC_E_NOTREADY = 30,
        CVC_E_NOTRANSFORMATION = 0x17,
        CVC_E_NOTSUPPORTED = 0x13,
        CVC_E_NOVECTOR2D = 0x20,
        CVC_E_OK = 0,
        CVC_E_OVERFLOW = 0x2b,
        CVC_E_PARAMETER = 2,
        CVC_E_PORTREAD = 14,
        CVC_E_PORTWRITE = 15,
        CVC_E_PROPERTYREAD = 11,
        CVC_E_PROPERTYWRITE = 12,
        CVC_E_TIMEOUT = 4,
        CVC_E_UNSUPPORTEDDATATYPE = 7,
        CVC_E_UNSUPPORTEDFEATURE = 0x2f,
        CVC_E_VECTOR2D_ZERO_LENGTH = 0x22,
        CVC_E_VECTORS_IDENTICAL = 0x23,
        CVC_E_WRONGOBJECT = 0x1d
    }
}
