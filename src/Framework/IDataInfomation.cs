// A listener of a GameData: read once when connected, updated on each write.
public interface IDataInfomation
{
    void readFromDataInfomation(GameData _GameData);
    void updateFromDataInfomation(GameData _GameData);
}
