namespace DorsaVel
{
    /// <summary>
    /// A warning shown beside a node.
    /// </summary>
    public class Aviso
    {
        public string Mensaje { get; }

        public Aviso(string mensaje) => Mensaje = mensaje;

        public override string ToString() => Mensaje;
    }
}
