/// <summary>
/// Combines the four single-hook item interfaces with IEquippable, and each hook receives the
/// DefaultBehavior user. Because IItem redeclares the same signatures, one public method implements
/// both declarations.
/// </summary>
public interface IItem : IItemFunctionEquip, IItemFunctionUnequip, IEquippable, IItemFunctionUpdate, IItemFunctionFixedUpdate
{
  void OnEquip(DefaultBehavior user);
  void OnUnequip(DefaultBehavior user);
  void OnUpdate(DefaultBehavior user);
  void OnFixedUpdate(DefaultBehavior user);
}

public interface IItemFunctionEquip
{
  void OnEquip(DefaultBehavior user);
}

public interface IItemFunctionUnequip{
  void OnUnequip(DefaultBehavior user);
}

public interface IItemFunctionUpdate{
  void OnUpdate(DefaultBehavior user);
}

public interface IItemFunctionFixedUpdate{
  void OnFixedUpdate(DefaultBehavior user);
}
