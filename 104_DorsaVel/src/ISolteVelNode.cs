namespace DorsaVel
{
/// <summary>
/// Interfaz special nodos que quieren cargar sus hijos lazy
/// </summary>
public interface ISolteVelNode
{
  /// <summary>
  /// Cargar los hijos del nodo
  /// </summary>
  void CargarHijos();
}
}
