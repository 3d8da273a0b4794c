/// <summary>
/// Read access to the quest models by quest id, as the area builder needs it.
/// </summary>
public interface IQuestDataProvider : IBaseDatabase<QuestModel, QuestModelStructure>
{
}
