namespace ValmeZo
{
    /// <summary>
    /// The arc a gauge panel draws its scale on, one for each gauge panel type.
    /// </summary>
    public enum AngulosVelocimetro
    {
        Ninguno,
        CuartoIzquierdo,
        CuartoDerecho,
        Semicircular,
        Circular,
        TresCuartos
    }
}
