
/*
 * Names the kinds a token can be, plus end-of-input and none markers.
 */
namespace IxvoTran.Svg
{
    enum TokenKind
    {
        /// <summary>
        /// First member, so default(TokenKind) is None.
        /// </summary>
        None,
        Number,
        Command,
        Separator,
        End
    }
}
