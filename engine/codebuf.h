// codebuf.h: the buffers that every part of the engine (text2tex, tex2label, texcalc) uses to take
// its input and hand back its result one UTF-16 code unit at a time, and the export macro.
#pragma once

#include <string>

#define DLLEXPORT extern "C" __attribute__((visibility("default")))

// A C# bool return is a 4-byte int on this side.
typedef int BOOL32;

struct CodeBuffer
{
    std::u16string input;
    std::u16string result;
    size_t read_pos = 0;

    void Init() { input.clear(); }
    void SetCode(char16_t c) { input.push_back(c); }
    void SetResult(const std::u16string& r) { result = r; read_pos = 0; }
    int GetResultCodeSize() { read_pos = 0; return (int)result.size(); }
    char16_t GetResultCode() { return read_pos < result.size() ? result[read_pos++] : 0; }
};
