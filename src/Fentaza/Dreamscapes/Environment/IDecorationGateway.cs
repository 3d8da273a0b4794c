/*
 * Looks up a decoration model by file name, either directly or through a callback.
 */
namespace Fentaza.Dreamscapes.Environment
{
	public interface IDecorationGateway
	{
		DecorationModel GetDecorationByFileName(string fileName);
		void GetDecorationByFileNameAsync(string fileName, System.Action<DecorationModel> callback);
	}
}
