/*
 * mp3infp.dll のスタンドイン(Linux/Mono 用)。
 * Windows 用のタグ読み込みライブラリ mp3infp.dll のうち、Program.cs が呼ぶ3関数だけを持ち、
 * タグの読み込みは Debian の TagLib (C バインディング, -ltag_c) に任せる。
 * ビルド時に gcc で libmp3infp.so として Program.exe の隣に作られる。
 * AVI と VQF は TagLib が読めないので UNKNOWN を返す。
 */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <taglib/tag_c.h>

/* 拡張子と mp3infp の FileType (UNKNOWN 0, MP3 1, WAV 2, ..., MP4 9)、TagLib の種類 (-1 は拡張子で判別) */
static const struct { const char *ext; int type; int taglib; } types[] = {
    {".mp3", 1, -1}, {".mp2", 1, TagLib_File_MPEG}, {".mp1", 1, TagLib_File_MPEG},
    {".wav", 2, -1}, {".wma", 5, -1}, {".asf", 5, -1}, {".wmv", 5, TagLib_File_ASF},
    {".ogg", 7, -1}, {".ape", 8, -1}, {".mp4", 9, -1},
};
static const char *names[6] = {"INAM", "IART", "IPRD", "ICRD", "IGNR", "TRACK"};
static char *values[6];
static char year[16], track[16];
static int type;

int mp3infp_Load(void *hWnd, const char *file)
{
    const char *ext = strrchr(file, '.');
    TagLib_File *f = NULL;
    TagLib_Tag *tag;
    size_t i;

    taglib_tag_free_strings();
    memset(values, 0, sizeof(values));
    type = 0;
    for (i = 0; ext != NULL && i < sizeof(types) / sizeof(types[0]); i++)
    {
        if (strcasecmp(ext, types[i].ext) != 0)
            continue;
        f = types[i].taglib < 0 ? taglib_file_new(file) : taglib_file_new_type(file, types[i].taglib);
        if (f != NULL && taglib_file_is_valid(f) && (tag = taglib_file_tag(f)) != NULL)
        {
            type = types[i].type;
            values[0] = taglib_tag_title(tag);
            values[1] = taglib_tag_artist(tag);
            values[2] = taglib_tag_album(tag);
            values[4] = taglib_tag_genre(tag);
            /* 年とトラックの 0 は空文字 */
            snprintf(year, sizeof(year), taglib_tag_year(tag) ? "%u" : "", taglib_tag_year(tag));
            snprintf(track, sizeof(track), taglib_tag_track(tag) ? "%u" : "", taglib_tag_track(tag));
            values[3] = year;
            values[5] = track;
        }
        break;
    }
    if (f != NULL)
        taglib_file_free(f);
    return type != 0;
}

int mp3infp_GetType(void)
{
    return type;
}

/* MP3 は ID3v2 の値として "_v2" の付いた名前で読む */
int mp3infp_GetValue(const char *name, char **buf)
{
    size_t len = strlen(name), i;

    if (type == 1)
    {
        if (len < 3 || strcmp(name + len - 3, "_v2") != 0)
            return 0;
        len -= 3;
    }
    for (i = 0; i < 6; i++)
    {
        if (strlen(names[i]) == len && strncmp(names[i], name, len) == 0 && values[i] != NULL)
        {
            *buf = values[i];
            return 1;
        }
    }
    return 0;
}
