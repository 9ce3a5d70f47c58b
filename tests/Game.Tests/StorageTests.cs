/*
 * Checks the storage layers under the profile. UserPrefs values must survive an encrypted save and
 * reload, and EncryptData must mask a value's bytes. DataSerializer must read primitives and
 * length-prefixed UTF-8 strings in write order, and DataBaseManager tables must load their rows.
 */
using System;
using System.IO;
using System.Text;
using AutoGenerator;
using DatabaseExporter;
using Util;
using Xunit;

/// <summary>The rules the profile and the data tables rest on: the save file, archives, masked numbers, tables.</summary>
public class StorageTests
{
    [Fact]
    public void SaveFileIsEncryptedAndReadsBackTheSameValues()
    {
        TestEnvironment.NewProfileFolder();
        // DeleteAll comes first, so only the five keys written here reach the file.
        UserPrefs.DeleteAll();
        UserPrefs.SetInt("Coin", 12345);
        UserPrefs.SetString("Name", "a$#b");
        UserPrefs.SetFloat("Volume", 0.25f);
        UserPrefs.SetBoolean("Vip", true);
        UserPrefs.SetLong("Stamp", 638000000000000000L);
        UserPrefs.SaveUserDatas();

        string raw = Encoding.UTF8.GetString(File.ReadAllBytes(UserPrefs.UserPreferencesPath));
        // The file is read as UTF-8 text, and the key name must not appear in it in plain form.
        Assert.DoesNotContain("Coin", raw);

        // Memory is cleared before LoadUserDatas, so every later Get is served from the file.
        UserPrefs.DeleteAll();
        UserPrefs.LoadUserDatas();
        Assert.Equal(12345, UserPrefs.GetInt("Coin"));
        Assert.Equal("a$#b", UserPrefs.GetString("Name"));
        Assert.Equal(0.25f, UserPrefs.GetFloat("Volume"));
        Assert.True(UserPrefs.GetBoolean("Vip"));
        Assert.Equal(638000000000000000L, UserPrefs.GetLong("Stamp"));
    }

    [Fact]
    public void MaskedNumbersKeepTheirValueButNotTheirBytes()
    {
        EncryptData<int> coins = 5000;
        // data holds the stored bytes, which must differ from BitConverter's plain bytes for 5000
        // while the cast still gives 5000.
        Assert.NotEqual(BitConverter.GetBytes(5000), coins.data);
        Assert.Equal(5000, (int)coins);
        EncryptData<float> hp = 0.5f;
        Assert.Equal(0.5f, (float)hp);
    }

    [Fact]
    public void SerializerReadsEachValueInWriteOrder()
    {
        var stream = new MemoryStream();
        var w = new BinaryWriter(stream);
        w.Write(true);
        w.Write((short)-7);
        w.Write(42);
        w.Write(1.5f);
        w.Write(2.25);
        byte[] name = Encoding.UTF8.GetBytes("步枪");
        // The string is written as a short byte count (6 for these two characters) followed by the
        // UTF-8 bytes, the layout that Read(out string) takes.
        w.Write((short)name.Length);
        w.Write(name);
        var source = new DataSerializer { Data = stream.ToArray() };
        bool b; short s; int i; float f; double d; string text;
        source.Read(out b); source.Read(out s); source.Read(out i); source.Read(out f); source.Read(out d); source.Read(out text);
        Assert.True(b);
        Assert.Equal(-7, s);
        Assert.Equal(42, i);
        Assert.Equal(1.5f, f);
        Assert.Equal(2.25, d);
        Assert.Equal("步枪", text);
    }

    [Fact]
    public void TablesLoadTheirRowsInOrder()
    {
        var db = DataBaseManager.Instance;
        // CommonEnemyDataRecords is indexed by the SoldierID value, so the row at B_1_1's index
        // must carry that ID.
        var soldier = db.CommonEnemyDataRecords[(int)SoldierID.B_1_1];
        Assert.Equal(SoldierID.B_1_1, soldier.ID);
        Assert.True(soldier.HP > 0);
        var rifle = db.WeaponDataRecords.Find(w => w.ID == WeaponID.R2 && w.Level == 2);
        Assert.Equal(WeaponType.Rifle, rifle.Type);
        Assert.NotEmpty(db.AchieveDataRecords);
        Assert.Equal(36, db.SceneCfgDataRecords.Count);
    }
}
