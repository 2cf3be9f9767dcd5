// One reusable row of an EntityScroll.
public class EntityScrollSlot : Entity
{
}
