/*
 * Stand-in for Windows Installer (msi.dll), which can't be had off Windows: built with
 * `cc -shared -fPIC -o libmsi.so msi.c`, it is what Mono loads for DllImport("msi.dll").
 * It exports the two functions that CCWVersion declares. The installed products come
 * from the text file named by the environment variable MSI_PRODUCTS, one product a line:
 * upgrade code, product code, then Property=Value pairs, separated by spaces.
 * No variable or no file: no products. UTF-16 strings are taken as ASCII.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_SUCCESS 0
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_UNKNOWN_PRODUCT 1605
#define ERROR_UNKNOWN_PROPERTY 1608

#define LINE_SIZE 4096
#define CODE_SIZE 64
#define PRODUCT_CODE_LEN 38
#define SEPARATORS " \t\r\n"

/* Finds the index-th product whose upgrade code, or, if upgradeCode is NULL, whose
   product code matches; keeps its line and product code. Returns 1 if found. */
static int find_product(const char *upgradeCode, const char *productCode, int index,
                        char *line, char *found)
{
    const char *path = getenv("MSI_PRODUCTS");
    FILE *file = path ? fopen(path, "r") : NULL;
    char upgrade[CODE_SIZE];
    int result = 0;

    if (file == NULL)
        return 0;
    while (!result && fgets(line, LINE_SIZE, file))
        result = sscanf(line, "%63s %63s", upgrade, found) == 2
            && strcmp(upgradeCode ? upgrade : found, upgradeCode ? upgradeCode : productCode) == 0
            && index-- == 0;
    fclose(file);
    return result;
}

static void narrow(const unsigned short *text, char *buffer, size_t size)
{
    size_t i;

    for (i = 0; text[i] && i + 1 < size; i++)
        buffer[i] = (char)text[i];
    buffer[i] = '\0';
}

unsigned int MsiEnumRelatedProducts(const char *upgradeCode, int reserved, int index, char *productCode)
{
    char line[LINE_SIZE], found[CODE_SIZE];

    if (!find_product(upgradeCode, NULL, index, line, found))
        return ERROR_NO_MORE_ITEMS;
    strncpy(productCode, found, PRODUCT_CODE_LEN);
    productCode[PRODUCT_CODE_LEN] = '\0';
    return ERROR_SUCCESS;
}

int MsiGetProductInfo(const unsigned short *product, const unsigned short *property,
                      unsigned short *valueBuf, int *len)
{
    char code[CODE_SIZE], name[LINE_SIZE], line[LINE_SIZE], found[CODE_SIZE], *token;
    size_t nameLen;
    int valueLen, i;

    narrow(product, code, sizeof code);
    narrow(property, name, sizeof name);
    if (!find_product(NULL, code, 0, line, found))
        return ERROR_UNKNOWN_PRODUCT;
    nameLen = strlen(name);
    strtok(line, SEPARATORS);
    strtok(NULL, SEPARATORS);
    while ((token = strtok(NULL, SEPARATORS)) != NULL)
    {
        if (strncmp(token, name, nameLen) != 0 || token[nameLen] != '=')
            continue;
        valueLen = (int)strlen(token + nameLen + 1);
        for (i = 0; i < valueLen && i < *len - 1; i++)
            valueBuf[i] = (unsigned char)token[nameLen + 1 + i];
        if (*len > 0)
            valueBuf[i] = 0;
        *len = valueLen;
        return ERROR_SUCCESS;
    }
    return ERROR_UNKNOWN_PROPERTY;
}
