/*
 * Surrogate processor for decoration objects. After the base copy fills an object, it gives every
 * one of that object's quest states this database, so each state can later resolve its QuestModel
 * by id.
 */
using Fentaza.Dreamscapes.Environment;

public class DecorationObjectProcessor : SurrogatedSerializationProcessor<IDecorationObject, DecorationObjectSurrogate>
{
    private IBaseDatabase<QuestModel, QuestModelStructure> database;

    public DecorationObjectProcessor(IBaseDatabase<QuestModel, QuestModelStructure> database)
    {
        this.database = database;
    }

    public override void ConvertFromSurrogateObject(DecorationObjectSurrogate surrogate, IDecorationObject obj)
    {
        base.ConvertFromSurrogateObject(surrogate, obj);

        // The loop runs after the base copy, so it reaches the quest states that the copy leaves
        // on obj.
        for (int i = 0; i < obj.QuestStates.Count; i++)
        {
            obj.QuestStates[i].Database = database;
        }
    }
}
