namespace A
{
    /// <summary>
    /// Kind of a TokenizerToken, as the A.Tokenizer reads it; one member for each kind it produces.
    /// </summary>
    internal enum TokenizerTokenKind
    {
        K,
        J,
        U,
        W,
        HY,
        BY,
        GY,
        LY,
        UY,
        WY,
        EY,
        IQ,
        ZY,
        KY,
        SY,
        AY,
        TY,
        YQ,
        QQ,
        DQ,
        JY,
        PQ,
        OY,
        MY,
        NQ,
        HQ,
        LQ,
        FQ,
        VQ,
        P,
        O,
        QY,
        VY,
        I,
        IY,
        BQ,
        GQ,
        UQ,
    }
}
