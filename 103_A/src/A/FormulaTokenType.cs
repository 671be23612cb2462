/*
 * Declares an internal enumeration with thirty-seven members, valued 0 through 36 in declaration
 * order.
 */
namespace A;

internal enum FormulaTokenType
{
    V,
    K,
    J,
    W,
    U,
    O,
    I,
    P,
    SQ,
    QQ,
    VQ,
    NQ,
    HQ,
    KQ,
    CQ,
    ZQ,
    TQ,
    JQ,
    DQ,
    BQ,
    WQ,
    MQ,
    XQ,
    UQ,
    YQ,
    OQ,
    LQ,
    AQ,
    IQ,
    RQ,
    GQ,
    EQ,
    PQ,
    FQ,
    SV,
    QV,
    VV
}
