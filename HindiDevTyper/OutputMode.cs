/*
 * Names the two output encodings the typing engine can produce.
 */
namespace HindiDevTyper
{
    public enum OutputMode
    {
        MangalUnicode,
        DevLys010
    }
}
