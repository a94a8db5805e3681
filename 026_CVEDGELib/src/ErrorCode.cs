/*
 * Error codes delivered with the CVCError event; the numbering has gaps.
 */
namespace CVEDGELib {
    public enum ErrorCode {
        ER_UNKNOWN = 1,
        ER_PARAMETER = 2,
        ER_MEMORY = 5,
        ER_INVALIDPLANE = 6,
        ER_NOIMAGE = 16,
    }
}
