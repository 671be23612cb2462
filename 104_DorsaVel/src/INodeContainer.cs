namespace DorsaVel
{
  /// <summary>
  /// Interfaz que permite gestionar la operación de agregar un item a la
  /// colección de elementos de un contenedor
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface INodeContainer<in T>
  {
    /// <summary>
    /// Agregar un item a la colección usando las reglas del contenedor
    /// </summary>
    /// <param name="item"></param>
    void AddItemInModel(T item);

    /// <summary>
    /// Insertar item en la posición de otro item
    /// </summary>
    /// <param name="item"></param>
    /// <param name="indexItem"></param>
    void InsertItemInModel(T item, T indexItem);

    /// <summary>
    /// Remover del modelo no de la vista
    /// </summary>
    /// <param name="item"></param>
    void RemoveItemFromModel(T item);
  }

  /// <summary>
  /// Interfaz que permite gestionar la operación de agregar un item a la
  /// colección de elementos de un contenedor
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface INodeContainerChooseItemValidator<in T> : INodeContainer<T>
  {
    /// <summary>
    /// Método que permitíra saber si un determinado elemento es válido dentro del contenedor
    /// </summary>
    /// <param name="initialObject"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    bool IsValidItem(object initialObject, T item);
  }

  /// <summary>
  /// Interfaz que permite gestionar la operación de agregar un item a la
  /// colección de elementos de un contenedor
  /// </summary>
  /// <typeparam name="T1"></typeparam>
  /// <typeparam name="T2"></typeparam>
  public interface INodeContainerCustomChooseItemOf<T1, T2> : INodeContainer<T1>
  {
    /// <summary>
    /// Método que permitíra saber obtener un items a partir de un objeto determinado
    /// </summary>
    /// <param name="obj"></param>
    T1 ChooseItem(T2 obj);

  }

  /// <summary>
  /// Interfaz que permite gestionar la operación de eventos antes de comezar a agregar elementos
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public interface INodeContainerOnItemOperations<in T> : INodeContainer<T>
  {
    /// <summary>
    /// Se ejecuta al inicio de una operación que modifica los items del contenedor
    /// </summary>
    void OnItemOperationStarted();
    /// <summary>
    /// Se ejecuta al final de una operación que modifica los items del contenedor
    /// </summary>
    void OnItemOperationCompleted();
  }
}
