/*
 * Contract for reading and writing the model-level entity information.
 */
namespace PritaNor.Blaise.Meta.ModelInfo.DataLayer
{
    public interface IModelInfoManager
    {
        ModelInfo ReadModelInfo();

        void WriteModelInfo(ModelInfo modelInfo);
    }
}
